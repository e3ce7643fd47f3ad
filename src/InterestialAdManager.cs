/*
 * Shows rewarded videos. The video network in the game is Dgad (Dgad.cs); its result comes back
 * through DgAdHelper and is handed to the caller of ShowAd and to OnAdCompleted, with the network's
 * name. Title data "disableAdSystems" is a bit mask of the networks switched off (bit 0 tapsell,
 * bit 1 dgad, bit 2 tapligh, the numbers UserManager.SetAdVideoToServer sends).
 */
using System;
using UnityEngine;

public class InterestialAdManager : MonoBehaviour
{
    static InterestialAdManager _refrence = null;
    public static InterestialAdManager Instance
    {
        get { return _refrence; }
    }

    public event Action<AdShowResult, string> OnAdCompleted;

    private bool _dgadDisabled;
    private Action<AdShowResult, string> _onShowEnd;

    void Awake()
    {
        _refrence = this;
    }

    void Start()
    {
        Dgad.setOnVideoResultListener(new OnVideoResultListener());
        Dgad.initVideo();
    }

    public bool IsAdAvailable
    {
        get { return !_dgadDisabled && Dgad.isReadyVideoToShow(); }
    }

    public void SetDisabledSystems(int disabledSystems)
    {
        _dgadDisabled = (disabledSystems & 2) != 0;
        Dgad.setDisabled(_dgadDisabled);
    }

    public void ShowAd(Action<AdShowResult, string> onShowEnd)
    {
        _onShowEnd = onShowEnd;
        Dgad.showVideo();
    }

    /// <summary>
    /// Called by DgAdHelper when the Dgad video ends.
    /// </summary>
    public void DgadResult(AdShowResult result)
    {
        Action<AdShowResult, string> onShowEnd = _onShowEnd;
        _onShowEnd = null;
        if (onShowEnd != null)
            onShowEnd(result, "dgad");
        if (OnAdCompleted != null)
            OnAdCompleted(result, "dgad");
    }
}
