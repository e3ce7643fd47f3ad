/*
 * Shows a touch mark sized by the screen's physical height, with an alpha that AddValue builds up.
 */
using UnityEngine;

public class FingerPrint : MonoBehaviour
{
    public SpriteRenderer MySpriterendere;
    public float ScaleStandard = 3;
    public float Alpha;
    public Transform  MyTransform;
    public GameObject MyGameObject;
    void OnEnable()
    {
       // Screen height in inches: 1920 pixels at 480 dpi is 4, so the scale becomes 3 / 4 = 0.75.
       // Each enable also resets alpha to 0.
       var a= SceneLoader.Instance.ScreenHeight/SceneLoader.Instance.ScreenDpi;
        a= ScaleStandard / a;

        MyTransform.localScale=new Vector3(a,a,a);

        var x = MySpriterendere.color;
        x.a = 0;
        MySpriterendere.color = x;
    }

    public void Active(Vector3 p)
    {
        MyTransform.position = p;
        MyGameObject.SetActive(true);
    }

    /// <summary>
    /// Adds a to the alpha without clamping and copies the result into Alpha.
    /// </summary>
    public void AddValue(float a)
    {
        var f = MySpriterendere.color;
        f.a += a;
        Alpha = f.a;
        MySpriterendere.color = f;
    }
}
