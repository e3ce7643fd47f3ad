/*
 * Animation event targets for the easter-egg reward. Event raises the item above the dark backdrop
 * in sibling order, and OnEnd tells the gift page that the animation has finished.
 */
using UnityEngine;

public class EasterEggRewardEventHandler : MonoBehaviour
{
    public EasterEggRewardUI ui;
    public Transform Item;
    public Transform BlackBACK;
    
    public void Event()
    {
        BlackBACK.SetSiblingIndex(5);
        Item.SetSiblingIndex(6);
    }


    public void OnEnd()
    {
        CoreManager.Instance.MySystemHUD.MyEasterEggGiftPage.EndAnimation();
        Debug.Log("end");
    }
}
