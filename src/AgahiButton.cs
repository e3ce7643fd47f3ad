/*
 * One advert in the newspaper (Rozname) of second-hand cars: the car's advert picture, title,
 * text and price. A car already sold can't be opened; a click opens the car's visit view.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgahiButton : MonoBehaviour
{
    public RectTransform MyRect;
    public Button MyButton;
    public Image CarImage;
    public Text TitleText;
    public Text DescriptionText;
    public Text PriceText;
    public GameObject SoldObj;

    private int id;
    private Rozname myRozname;

    public void Init(int n, Rozname rozname)
    {
        id = n;
        myRozname = rozname;

        DataBase.CarItem car = DataBase.Instance.SecondHandCars[id];
        CarImage.sprite = car.SecondHandSprite;
        TitleText.text = car.SecondHandTitle[car.SecondHandCarTitlePlusCount];
        DescriptionText.text = car.SecondHandDescription[car.SecondHandCarTitlePlusDescriptionCount];
        PriceText.text = "ﻪﻜﺳ " + car.Price.GetStringWithComma();

        SoldObj.SetActive(car.SecondHandCarSold);
        MyButton.interactable = !car.SecondHandCarSold;
    }

    public void OnClick()
    {
        myRozname.OnAgahiClick(id);
    }
}
