/*
 * The league's prizes and matches, and the run's share of the league score. Gameplay reports each
 * countable thing through AddValue; the value of the current week's match type is kept for the run
 * and SendScore, at the run's end, submits the new score: an "All" type adds the run's value to the
 * league score, a "Match" type keeps the best single run. The week's match comes from title data
 * (LeagueType1-3 into CurrentLeagueMatchActive1-3, an index into LeagueMatchs).
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SytaVel;

public class LeagueRewards : MonoBehaviour
{
    public enum LeagueType
    {
        TotalDistanceAll,
        TotalDistanceMatch,
        PassengerPickUpAll,
        PassengerPickUpMatch,
        passengerDropAll,
        PassengerDropMatch,
        ScarePeapleAll,
        ScarePeapleMatch,
        JumpAll,
        JumpMatch,
        MooiiAll,
        MooiiMatch
    }

    [Serializable]
    public class LeagueMatch
    {
        public string FarsiTitle;
        public string AlertTitle;
        public LeagueType Type;
        /// <summary>
        /// Above zero, only the distance driven faster than this counts (under Type).
        /// </summary>
        public float Speed;
    }

    [Serializable]
    public class StarGift
    {
        public CarType RewardType;
        public Sprite CarSprite;

        public bool Taked
        {
            get { return PlayerData.GetInt("LeagueStarGift-" + RewardType, 0) == 1; }
            set { PlayerData.SetInt("LeagueStarGift-" + RewardType, value ? 1 : 0); }
        }
    }

    private static LeagueRewards _refrence = null;
    public static LeagueRewards Instance
    {
        get { return _refrence; }
    }

    public event Action<LeagueType, int> OnAddValue;

    public ObscuredInt CurrentLeagueMatchActive1;
    public ObscuredInt CurrentLeagueMatchActive2;
    public ObscuredInt CurrentLeagueMatchActive3;

    public int[] Rewards;
    public StarGift[] StarGifts;
    public int EntryCoin;
    public bool DontCanUseThisLeagueNotAvailbeInVersion;
    public string NotAvailbleLeagueAndUpdatemessage;
    public string daysTextFormat;
    public LeagueMatch[] LeagueMatchs;

    public float Speed = float.MaxValue;
    public bool LeagueSpeed;
    public LeagueType RefreshSpeedType;

    private LeagueType _scoreType;
    private int _runValue;

    void Awake()
    {
        _refrence = this;
    }

    public void AddValue(LeagueType type, int value)
    {
        if (type == _scoreType)
            _runValue += value;
        if (OnAddValue != null)
            OnAddValue(type, value);
    }

    /// <summary>
    /// Takes the current week's match and sets the score type and the speed limit from it.
    /// </summary>
    public void RefreshSpeed()
    {
        LeagueSystem.Instance.MyTimeService.GetTime((DateTime t) =>
        {
            int number = 0;
            switch (LeagueSystem.Instance.GetCurrentWeek(t))
            {
                case 0:
                    number = CurrentLeagueMatchActive1;
                    break;
                case 1:
                    number = CurrentLeagueMatchActive2;
                    break;
                case 2:
                    number = CurrentLeagueMatchActive3;
                    break;
            }
            LeagueMatch match = LeagueMatchs[number];
            _scoreType = match.Type;
            RefreshSpeedType = match.Type;
            LeagueSpeed = match.Speed > 0;
            Speed = LeagueSpeed ? match.Speed : float.MaxValue;
        }, null);
    }

    public void SendScore()
    {
        int runValue = _runValue;
        _runValue = 0;
        if (!LeagueSystem.Instance.IsOnline || LeagueSystem.Instance.CurrentLeague.LeagueAvailble != AvailbltyState.Registered
            || !LeagueSystem.IsLeagueRunning || runValue == 0)
            return;

        int score = LeagueSystem.Instance.CurrentLeague.GetLocalPlayer().Score;
        if (_scoreType.ToString().EndsWith("All"))
            score += runValue;
        else if (runValue > score)
            score = runValue;
        else
            return;
        LeagueSystem.SubmitScore(score);
    }
}
