/*
 * Shows a reward page; collecting it runs the caller's callback, hides the page and grants the
 * first amount in LeagueRewards.Rewards as coins.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class LeagueRewardPageUi : MonoBehaviour
{
    public GameObject MyGameObject;

    private Action onEnd;

    private void Awake()
    {
        MyGameObject.SetActive(false);
    }

    public void Active(SytaVel.LeagueState state, Action OnEnd)
    {
        onEnd = OnEnd;
        MyGameObject.SetActive(true);
    }

    public void GetReward()
    {
        onEnd();
        MyGameObject.SetActive(false);
        MainManager.Instance.EarnCoin(LeagueRewards.Instance.Rewards[0]);
    }
}
