/*
 * Shows progress toward one milestone reward. Init sets a 350-wide bar and either the remaining
 * amount, a full state or a claimed tick. OnClickCorrect raises OnCorrect with the window's type
 * so a listener can grant the reward.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ExtraRewardWindow : MonoBehaviour
{
    public enum type
    {
        Distance,
        NazarDriver,
    }

    public ExtraRewardWindow.type CurrentType;

    public Text CurrentValueText;
    public GameObject FullObj;
    public GameObject NonFullObj;
    public GameObject TickObj;
    public RectTransform GreenBarRectTransform;

    public event System.Action<type> OnCorrect;

    /// <summary>
    /// RemValue is the amount still missing: for current 120 of max 200 the text reads 80 and the
    /// bar width is 120*350/200 = 210. Once current reaches max the full state shows, and the width
    /// is capped at 350.
    /// </summary>
    public void Init(int current, int max,bool corrected)
    {
        int RemValue = max - current;
        int reward = 0;
        if (corrected)
        {
            NonFullObj.SetActive(false);
            FullObj.SetActive(false);
            TickObj.SetActive(true);
        }
        else
        {
            TickObj.SetActive(false);
            if (RemValue <= 0)
            {
                reward = 0;
                FullObj.SetActive(true);
                NonFullObj.SetActive(false);
            }
            else
            {
                reward = RemValue;
                CurrentValueText.text = MathHelper.GetStringWithComma(reward);
                FullObj.SetActive(false);
                NonFullObj.SetActive(true);

            }

        }



        var r = GreenBarRectTransform.sizeDelta;
        r.x = ((float)current*350) / (float)max;
        if (r.x>350)
        {
            r.x = 350;
        }

        GreenBarRectTransform.sizeDelta = r;
    }

    /// <summary>
    /// Without a subscriber nothing changes; otherwise the tick replaces the other states right
    /// after the event.
    /// </summary>
    public void OnClickCorrect()
    {
        if (OnCorrect != null)
        {
            OnCorrect(CurrentType);
            NonFullObj.SetActive(false);
            FullObj.SetActive(false);
            TickObj.SetActive(true);

        }
    }

    /// <summary>
    /// Offers a video ad when one is available; otherwise it tells the player that none is.
    /// </summary>
    public void OnClick()
    {
        if (InterestialAdManager.Instance.IsAdAvailable)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantSeeVidoeAdAndGetCoin, string.Empty, string.Empty, null); 
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NoVideoAdAvailbe, string.Empty, string.Empty, null);  
        }
        
    }
}
