/*
 * Button on the player's car list that keeps its index and tab from SetValue and forwards clicks
 * to that tab's OnClickCarsButton.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class StoreMyCarButtons : MonoBehaviour
{
    public int Number;
    public StoreTabMyCars MyTab;
    public UnityEngine.UI.Button MyImage;
    public void SetValue(int number, StoreTabMyCars tab)
    {
        Number = number;
        MyTab = tab;
    }
    public void OnClickMe()
    {
        MyTab.OnClickCarsButton(Number);
    }
}
