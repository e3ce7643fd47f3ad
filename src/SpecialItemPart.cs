/*
 * One row in the special-items store tab. Active fills the name, description, image and price,
 * moves the row under parent at zero offset and unit scale, and returns the row for chaining. The
 * buy button is hidden when purchased, and Purchase hands off to the owning tab.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpecialItemPart : MonoBehaviour
{

		public RectTransform MyRect;
		public Text NameText, DescText, PriceText;
		public Image Image;
		public StoreTabSpecialThings MyTab;
		public GameObject Button;

		public bool Purchased = false;

		public SpecialItemPart Active(string name,string desc,Sprite sprite,int price,RectTransform parent,StoreTabSpecialThings tab,bool purchased)
		{
				NameText.text = name;
				DescText.text = desc;
				Image.sprite = sprite;
				PriceText.text = "ﻥﺎﻣﻮﺗ " + MathHelper.GetStringWithComma(price);
				MyRect.parent = parent;
				MyRect.anchoredPosition = new Vector2(0, 0);
				MyRect.localScale = new Vector3(1, 1, 1);
				MyTab = tab;
				SetPurchased (purchased);
				return this;
		}

		public void SetPurchased(bool p)
		{
				if (p)
				{
					Button.SetActive(false);
			}
				else
				{Button.SetActive(true);
				}
		}
		public void Purchase()
		{
			
			MyTab.Purchase();
		}


}
