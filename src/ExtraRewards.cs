/*
 * Manages the extra-rewards panel with two milestone windows: total distance against 500000 and
 * watched ad videos against 200. Start subscribes to each window's OnCorrect. ShowPage and Refresh
 * feed both windows the current statistics and claimed flags. The handlers grant a car once and
 * save a flag in PlayerData, so a claim survives restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraRewards : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; null before any Awake has run.
    /// </summary>
    static ExtraRewards _refrence = null;

    public static ExtraRewards Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    public Sprite BenzAvatar;
    public ExtraRewardWindow DistanceExtraWindow;
    public ExtraRewardWindow NazarDriverExtraWindow;
    public GameObject MyGameObjectPanel;

    /// <summary>
    /// Stored as 1 or 0 under its key; an absent key reads as false.
    /// </summary>
    public bool NazarDriverCorrected
    {
        get { return PlayerData.GetInt("NazarDriverCorrected", 0)==1; }
        set{PlayerData.SetInt("NazarDriverCorrected",value ? 1 : 0);}
    }
    
    public bool BenzClassicCorrected
    {
        get { return PlayerData.GetInt("BenzClassicCorrected", 0)==1; }
        set{PlayerData.SetInt("BenzClassicCorrected",value ? 1 : 0);}
    }

    void Start()
    {
        DistanceExtraWindow.OnCorrect += DistanceExtraWindow_OnCorrect;
        NazarDriverExtraWindow.OnCorrect += NazarDriverExtraWindow_OnCorrect;

    }

    /// <summary>
    /// Does nothing while the panel is hidden; ShowPage covers that case.
    /// </summary>
    public void Refresh()
    {
        if (MyGameObjectPanel.activeSelf)
        {
            // Statistics are rounded to whole numbers; the distance window uses
            // BenzClassicCorrected as its claimed flag.
            DistanceExtraWindow.Init(Mathf.RoundToInt(StatisticsData.Instance.GetValue(StatisticsData.SDType.TotalDistance)), 500000,BenzClassicCorrected);
            NazarDriverExtraWindow.Init(Mathf.RoundToInt(StatisticsData.Instance.GetValue(StatisticsData.SDType.WatchAdVideo)),200,NazarDriverCorrected);
           
        }
    }

    public void ShowPage()
    {
        MyGameObjectPanel.SetActive(true);
        DistanceExtraWindow.Init(Mathf.RoundToInt(StatisticsData.Instance.GetValue(StatisticsData.SDType.TotalDistance)), 500000,BenzClassicCorrected);
        NazarDriverExtraWindow.Init(Mathf.RoundToInt(StatisticsData.Instance.GetValue(StatisticsData.SDType.WatchAdVideo)),200,NazarDriverCorrected);

    }

    /// <summary>
    /// Checks the saved flag first, so a second claim grants no second car.
    /// </summary>
    private void NazarDriverExtraWindow_OnCorrect(ExtraRewardWindow.type obj)
    {
        if (!NazarDriverCorrected)
        {
            NazarDriverCorrected = true;
            PlayerInformation.Instance.AddCar(CarType.PersonalOldBenz);
            ShowThingsSystem.Instance.Active(BenzAvatar, "ﻚﯿﺳﻼﻛ ﺰﻨﺑ");
        }
        
    }

    private void DistanceExtraWindow_OnCorrect(ExtraRewardWindow.type obj)
    {
        if (!BenzClassicCorrected)
        {
            BenzClassicCorrected = true;
            PlayerInformation.Instance.AddCar(CarType.PersonalOldBenz);
            ShowThingsSystem.Instance.Active(BenzAvatar, "ﻚﯿﺳﻼﻛ ﺰﻨﺑ");

        }
        
    }

    public void Close()
    {
        MyGameObjectPanel.SetActive(false);
    }
}
