/*
 * One car's button in the car shop's strip. StoreCarShop sets its sprite and index; a click shows
 * that car in the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCarButton : MonoBehaviour
{
    public Button MyImage;

    private int number;
    private StoreCarShop myShop;

    public void SetValue(int n, StoreCarShop shop)
    {
        number = n;
        myShop = shop;
    }

    public void OnClick()
    {
        myShop.OnClickCarsButton(number);
    }
}
