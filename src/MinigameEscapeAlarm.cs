/*
 * Drives an alarm widget whose image grows and shifts from red to green as a distance rises from
 * minDistance toward maxDistance. Callers turn it on with Active, feed it each update through
 * Refresh, and hide it with Deactive; Start hides it at launch.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameEscapeAlarm : MonoBehaviour {
    public GameObject MyGameObject;
    public float minDistance;
    public float maxDistance;
    public float currentMana;
    public RectTransform ImgRect;
    public float minImgScale;
    public float maxImgScale;
    public Image Img;
    public Color RedColor;
    public Color GreenColor;

    private bool isActive;

    // Use this for initialization
    void Start()
    {
        Deactive();
    }

    public void Active()
    {
        isActive = true;
        MyGameObject.SetActive(true);
    }

    /// <summary>
    /// Hidden while still flagged active, the object is shown again. Example: min 2, max 12,
    /// distance -7 gives abs 7, minus 2 is 5, over 10 is 0.5, so scale and colour sit halfway.
    /// Forward forces the value to 0: smallest scale, pure RedColor.
    /// </summary>
    public void Refresh(float distance,bool Forward)
    {
        if(!MyGameObject.activeSelf && isActive)
        {
            Active();
        }
        distance = Mathf.Abs(distance);
        distance -= minDistance;
        float c = maxDistance - minDistance;
        currentMana = distance / c;
        if(Forward)
        {
            currentMana = 0;
        }
        _refresh(Forward);
    }

    /// <summary>
    /// Mathf.Lerp and Color.Lerp clamp t to 0..1, so distances below minDistance show the minimum
    /// state and those beyond maxDistance the maximum.
    /// </summary>
    void _refresh(bool forward)
    {
        float scale =  Mathf.Lerp(minImgScale, maxImgScale, currentMana);
        Color color = Color.Lerp(RedColor, GreenColor, currentMana);

        Vector3 NewScale = ImgRect.localScale;
        NewScale.x = scale;
        NewScale.y = scale;
        NewScale.z = scale;

        ImgRect.localScale = NewScale;

        Img.color = color;
    }
    public void Deactive()
    {
        isActive = false;
        MyGameObject.SetActive(false);
    }
}
