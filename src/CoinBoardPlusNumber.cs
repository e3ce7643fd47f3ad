/*
 * Floating coin-change label. Active writes the number with a minus sign in RedColor or a plus
 * sign in GreenColor and then shows the object; End hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBoardPlusNumber : MonoBehaviour
{

    public Text MyText;

    public Color RedColor;

    public Color GreenColor;

    public GameObject MyGameObject;

    public enum ColorBase
    {
        Red, Green
    }

    public void End()
    {
        MyGameObject.SetActive(false);
    }

    public void Active(int number, ColorBase cb)
    {
        switch (cb)
        {
            case ColorBase.Red:
                MyText.text ="-"+ number.ToString();
                MyText.color = RedColor;
                break;
            case ColorBase.Green:
                MyText.text = "+" + number.ToString();
                MyText.color = GreenColor;
                break;
            // Any other value keeps the previous text and color but still shows the label.
            default:
                break;
        }
        MyGameObject.SetActive(true);
    }

}
