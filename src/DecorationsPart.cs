/*
 * Shows one decoration category in the store: the owned level and, while a higher level exists,
 * the next level's name, image, price and a percentage line with a buy button. Active binds the
 * category, fetches its level array from DataBase, places itself under the given parent and calls
 * Refresh. Purchase spends coins, advances the category's level counter in DataBase and calls
 * Refresh again, which rereads that counter.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class DecorationsPart : MonoBehaviour {

	public DataBase.DecorationsType MyType;

    public DataBase.Decoration[] MyDecoration;

	public RectTransform MyRect;
	public RectTransform CurrentRect;

	public RectTransform FullPos,NotFullPos;

	public Text CurrentNameText,NextName,PriceText,RatioText;
	public Image CurrentImage,NextImage;

	public GameObject FullDeacitveObjects;

	#region loadings

	public StoreTabDecorations MyTab;
    public GameObject Button;
    public bool Purchased;
    public int CurrentNumber;

	/// <summary>
	/// Returns itself so the caller can keep the created part; position and scale are reset after
	/// reparenting so the card sits at the parent's origin at normal size.
	/// </summary>
	public DecorationsPart Active (DataBase.DecorationsType type,StoreTabDecorations tab,RectTransform parent)
	{
		MyType = type;
		MyDecoration = DataBase.Instance.GetDecorationClass (MyType);
		MyRect.parent = parent;
		MyRect.anchoredPosition = new Vector2 (0, 0);
		MyRect.localScale = new Vector3 (1, 1, 1);
		MyTab = tab;
		Refresh ();
		return this;
	}
	/// <summary>
	/// True once the current level is the last index of MyDecoration, meaning nothing is left to
	/// buy.
	/// </summary>
	public bool AllUpdated ()
	{
		if (DataBase.Instance.GetDecorationCurrentNumber(MyType) == MyDecoration.Length - 1) {
			return true;
		}
		return false;
	}
    public void Refresh()
    {
		CurrentNumber = DataBase.Instance.GetDecorationCurrentNumber (MyType);
		// Not maxed: shows the current and next level, and the percentage is (CurrentNumber + 1) *
		// 5, e.g. level 2 shows 15.
		if (AllUpdated () == false) {
			CurrentNameText.text = MyDecoration [CurrentNumber].FarsiName;
			CurrentImage.sprite = MyDecoration [CurrentNumber].DefultSprite;

			NextName.text = MyDecoration [CurrentNumber + 1].FarsiName;
			NextImage.sprite = MyDecoration [CurrentNumber + 1].DefultSprite;
			PriceText.text = MathHelper.GetStringWithComma (MyDecoration [CurrentNumber + 1].Price);
			RatioText.text = "ﺮﺘﺸﯿﺑ ﻪﯾﺍﺮﻛ ﺪﺻﺭﺩ " + ((CurrentNumber + 1) * 5);
			FullDeacitveObjects.SetActive (true);
            Button.SetActive(true);

            CurrentRect.anchoredPosition = NotFullPos.anchoredPosition;
		} 
		else {

			// Maxed: only the current level is shown, and the card moves to FullPos.
			CurrentNameText.text = MyDecoration [CurrentNumber].FarsiName;
			CurrentImage.sprite = MyDecoration [CurrentNumber].DefultSprite;

			FullDeacitveObjects.SetActive (false);
			Button.SetActive (false);

			CurrentRect.anchoredPosition = FullPos.anchoredPosition;
		}
    }
    /// <summary>
    /// Hides the buy button when p is true and shows it otherwise.
    /// </summary>
    public void SetPurchased(bool p)
    {
        if (p)
        {
            Button.SetActive(false);
        }
        else
        {
            Button.SetActive(true);
        }
    }

    #endregion

    #region "BUTTON"

    /// <summary>
    /// Buys level CurrentNumber + 1 if the coins cover its price, e.g. 500 coins and price 300
    /// leave 200; otherwise it shows the not-enough-coin dialog. The next level is indexed
    /// directly, so this needs AllUpdated() to be false.
    /// </summary>
    public void Purchase()
    {
        if ((int)MainManager.Instance.Coin - MyDecoration[CurrentNumber + 1].Price >= 0 )
        {

            MainManager.Instance.Coin -= (ObscuredInt)MyDecoration[CurrentNumber + 1].Price ;
            MyDecoration[CurrentNumber + 1].Purchased = true;
            ShowThingsSystem.Instance.Active(MyDecoration[CurrentNumber + 1].DefultSprite, MyDecoration[CurrentNumber + 1].FarsiName);

            // Advances the DataBase counter for this category, which Refresh reads back through
            // GetDecorationCurrentNumber.
            switch (MyType)
			{
                case DataBase.DecorationsType.ChairCover:
                    DataBase.Instance.CurrentDChairCover++;
                    break;
                case DataBase.DecorationsType.Radio:
                    DataBase.Instance.CurrentDRadio++;
                    break;
                case DataBase.DecorationsType.Bogir:
                    DataBase.Instance.CurrentDBogir++;
                    break;
                case DataBase.DecorationsType.Mirror:
                    DataBase.Instance.CurrentDMirror++;
                    break;
                case DataBase.DecorationsType.Farmon:
                    DataBase.Instance.CurrentDDFarmon++;
                    break;
                default:
                    break;
            }

			Refresh ();
			QuestManager.Instance.BoughtSomethingFromStore ();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
        }
    }

    #endregion


}
