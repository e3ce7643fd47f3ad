/*
 * One repairman row in a store list. Init places the row by id, prices the current consumable
 * times the repairman's factor, scales a skill bar against all repairmen in DataBase and sets the
 * avatar. A buy click raises OnClickBuy with the row's Id.
 */
using UnityEngine;
using UnityEngine.UI;

public class RapirmanKadr : MonoBehaviour {

    public int Id;
    public RectTransform MyTransform;
    public Image Avatar;
    public Text NameText;
    public Text PriceText;
    public Slider SkillSlider;
    public GameObject MyLine;


    public void Init(StoreTabMyCars MyTab, int id,string name, float price, float skill,Sprite sprite)
    {
        Id = id;
        // Rows stack 155 units apart from -25, so id 0 sits at -25 and id 2 at -335.
        MyTransform.anchoredPosition = new Vector2(0, -25 + (id * -155));
        NameText.text = name;

 
        // A consumable outside the four cases leaves the base price at 0, so the row shows 0.
        float ConsumablePrice = 0;
        switch (MyTab.CurrentConsumable)
        {
            case Consumables.Pile:
                ConsumablePrice = NecessaryInfo.Instance.PilePrice;
                break;
            case Consumables.Tire:
                ConsumablePrice = NecessaryInfo.Instance.TirePrice;
                break;
            case Consumables.Oil:
                ConsumablePrice = NecessaryInfo.Instance.OilPrice;
                break;
            case Consumables.BreakePad:
                ConsumablePrice = NecessaryInfo.Instance.BreakePadPrice;
                break;
        }

        // The shown price is the rounded product, e.g. base 120 times factor 1.5 shows 180.
        PriceText.text = "ﻪﻜﺳ " + Mathf.RoundToInt(ConsumablePrice * price);
        

        // Scans every repairman's Ratio for the min and max, which needs at least one entry.
        float maxSkill = (float)DataBase.Instance.MyRepairMans[0].Ratio, minSkill = (float)DataBase.Instance.MyRepairMans[0].Ratio;
        for (int i = 0; i < DataBase.Instance.MyRepairMans.Length; i++)
        {
            if (DataBase.Instance.MyRepairMans[i].Ratio > maxSkill)
                maxSkill = (float)DataBase.Instance.MyRepairMans[i].Ratio;
            if (DataBase.Instance.MyRepairMans[i].Ratio < minSkill)
                minSkill = (float)DataBase.Instance.MyRepairMans[i].Ratio;
        }
        float allDis = maxSkill - minSkill;

        // A lower skill gives a fuller bar: with min 1 and max 3, skill 1 gives 1.2, skill 2 gives
        // 0.7 and skill 3 gives 0.2; the Slider clamps to its own range.
        SkillSlider.value = 1 - (allDis > 0 ? (skill - minSkill) / allDis : 0) + 0.2f;

        this.Avatar.sprite = sprite;
    }

    /// <summary>
    /// Same as the other overload, but the consumable is passed in rather than read from the tab.
    /// </summary>
    public void Init(Consumables c, int id, string name, float price, float skill, Sprite sprite)
    {
        Id = id;
        MyTransform.anchoredPosition = new Vector2(0, -25 + (id * -155));
        NameText.text = name;

        

        float ConsumablePrice = 0;
        switch(c)
        {
            case Consumables.Pile:
                ConsumablePrice = NecessaryInfo.Instance.PilePrice;
                break;
            case Consumables.Tire:
                ConsumablePrice = NecessaryInfo.Instance.TirePrice;
                break;
            case Consumables.Oil:
                ConsumablePrice = NecessaryInfo.Instance.OilPrice;
                break;
            case Consumables.BreakePad:
                ConsumablePrice = NecessaryInfo.Instance.BreakePadPrice;
                break;
        }

        PriceText.text ="ﻪﻜﺳ "+ Mathf.RoundToInt(ConsumablePrice * price);

        float maxSkill = (float)DataBase.Instance.MyRepairMans[0].Ratio, minSkill = (float)DataBase.Instance.MyRepairMans[0].Ratio;
        for (int i = 0; i < DataBase.Instance.MyRepairMans.Length; i++)
        {
            if ((float)DataBase.Instance.MyRepairMans[i].Ratio > maxSkill)
                maxSkill = (float)DataBase.Instance.MyRepairMans[i].Ratio;
            if ((float)DataBase.Instance.MyRepairMans[i].Ratio < minSkill)
                minSkill = (float)DataBase.Instance.MyRepairMans[i].Ratio;
        }
        float allDis = maxSkill - minSkill;

        SkillSlider.value = 1 - (allDis > 0 ? (skill - minSkill) / allDis : 0) + 0.2f;

        this.Avatar.sprite = sprite;
    }


    public event System.Action<int> OnClickBuy;
    public void OnBuyClick()
    {
        if (OnClickBuy != null)
            OnClickBuy(Id);
    }
}
