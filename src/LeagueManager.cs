/*
 * Drives the league menu. Active picks the opening tab from the league system's online,
 * version-availability and participation flags, and RefreshLayout sets the register button, timers
 * and tab interactivity to match. The CurrentTab setter swaps tab panels and starts the
 * ranking-table fetch each tab needs. Server answers arrive through callbacks passed to
 * SytaVel.LeagueSystem, which fill the tables, the end-of-league countdown and the description.
 * Update polls the time to the next league and the time left every frame, and calls Active again
 * once the next league's start is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LeagueManager : MonoBehaviour
{
    public enum TabState
    {
        Awards,
        CurrentLeague,
        PastLeague,
        UpdateAvailbe
    }

    public GameObject MyGameObject;
    public GameObject AwardTab;
    public GameObject CurrentLeagueTab;
    public GameObject PastLeagueTab;
    public GameObject RegisterButtonObj;
    public GameObject AwardsPagePleaseWait;
    public GameObject CurrentLeagueTimeTextGameObject;
    public GameObject NextLeagueTimeGameObject;
    public GameObject FirstRegisterPage;
    public GameObject EndMarkObj;
    public GameObject OtherRegisterPageStaff;
    public GameObject NotAvailbeStaff;
    public GameObject RewardRoomObject;

    public Button AwardsTabButton;
    public Button CurrentLeagueTabButton;
    public Button PastLeagueTabButton;

    public Image AwardsTabImage;
    public Image CurrentLeagueTabImage;
    public Image PastLeagueTabImage;

    public Text CurrentLeagueTimeText;
    public Text NextLeagueTimeText;
    public Text RegisterCoinText;
    public Text AwardCoinText;
    public Text DescText;
    public Text Award2Text;

    public Text rgTimeText;
    public Text rgDescMatchText;
    public Text rgEntryCoinText;
    public Text rgAwardText;

    public LeagueTableClass CurrentRankingTableClass;
    public LeagueTableClass PastRankingTableClass;

    public LeagueRewardRoom MyRewardRoom;

    public Sprite ActiveTabSprite;
    public Sprite DeactiveTabSprite;
    /// <summary>
    /// Marks tabs whose button is not interactable; the CurrentTab setter applies it.
    /// </summary>
    public Sprite SilverTabSprite;

    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken, and a later-woken copy
    /// replaces an earlier one.
    /// </summary>
    private static LeagueManager _refrence = null;

    TabState _currentTab;
    /// <summary>
    /// Description with the day count filled in, saved by Active so Update can restore it while a
    /// league runs.
    /// </summary>
    string awdDescCatch;

    /// <summary>
    /// Seconds left in the current league; Update only asks for a new value while this is above
    /// zero, so once it reaches 0 the countdown stops updating.
    /// </summary>
    public float TimeToEndLeague = 0;

    Coroutine _currentLeagueCorotin;

    /// <summary>
    /// Guards RefreshCurrentLeague against overlapping requests; cleared when the end-of-league
    /// time arrives or a request throws.
    /// </summary>
    bool refreshing = false;

    public static LeagueManager Instance
    {
        get
        {
            return _refrence;
        }
    }

    private void Awake()
    {
        _refrence = this;
        MyGameObject.SetActive(false);
    }

    public TabState CurrentTab
    {
        get
        {
            return _currentTab;
        }
        // Panels and sprites are rebuilt only when the tab actually changes, so re-selecting the
        // same tab does not refetch a table. The silver sprite for non-interactable tabs is
        // applied on every set, even over the active sprite of the selected tab.
        set
        {
            if (_currentTab != value)
            {

                _currentTab = value;
                CurrentLeagueTab.SetActive(false);
                PastLeagueTab.SetActive(false);
                AwardTab.SetActive(false);
                RewardRoomObject.SetActive(false);

                AwardsTabImage.sprite = DeactiveTabSprite;
                CurrentLeagueTabImage.sprite = DeactiveTabSprite;
                PastLeagueTabImage.sprite = DeactiveTabSprite;
                switch (_currentTab)
                {
                    case TabState.Awards:
                        AwardTab.SetActive(true);
                        AwardsTabImage.sprite = ActiveTabSprite;
                        break;
                    case TabState.CurrentLeague:
                        CurrentLeagueTab.SetActive(true);
                        CurrentLeagueTabImage.sprite = ActiveTabSprite;
                        RefreshCurrentLeague();
                        break;
                    case TabState.PastLeague:
                        PastLeagueTab.SetActive(true);
                        PastLeagueTabImage.sprite = ActiveTabSprite;
                        // The table shows a wait state until the callback fills it; the catch only
                        // sees exceptions thrown while starting the request, marks the table as
                        // failed and rethrows.
                        PastRankingTableClass.SetState(LeagueTableClass.States.PleaseWait);
                        try
                        {
                            SytaVel.LeagueSystem.GetLastLeagueRankingTable((List<SytaVel.LeagueSystem.LeaguePlayer> result) =>
                            {
                                PastRankingTableClass.SetState(LeagueTableClass.States.Loeaded, result.ToArray());
                            });
                        }
                        catch (System.Exception)
                        {
                            PastRankingTableClass.SetState(LeagueTableClass.States.Error);
                            throw;
                        }

                        break;
                    // UpdateAvailbe reuses the awards panel; RefreshLayout swaps in the
                    // not-available content.
                    case TabState.UpdateAvailbe:
                        AwardTab.SetActive(true);
                        AwardsTabImage.sprite = ActiveTabSprite;
                        break;
                }
            }
            if (!CurrentLeagueTabButton.interactable)
            {
                CurrentLeagueTabImage.sprite = SilverTabSprite;
            }
            if (!PastLeagueTabButton.interactable)
            {
                PastLeagueTabImage.sprite = SilverTabSprite;
            }
        }
    }

    public void OnRewardRoomClick() {
        MyRewardRoom.Active();
    }

    /// <summary>
    /// Fills the register page templates, replacing each '*' with the league length, the entry fee
    /// and the first reward. Once replaced, the asterisk is gone, so later calls leave these texts
    /// unchanged.
    /// </summary>
    public void ActiveRegisterPage() {
        RewardRoomObject.SetActive(false);
        FirstRegisterPage.SetActive(true);
        rgTimeText.text = rgTimeText.text.Replace("*", SytaVel.LeagueSystem.Instance.LeagueDays.ToString());
        rgEntryCoinText.text = rgEntryCoinText.text.Replace("*", MathHelper.GetStringWithComma(LeagueRewards.Instance.EntryCoin));
        rgAwardText.text = rgAwardText.text.Replace("*", MathHelper.GetStringWithComma(LeagueRewards.Instance.Rewards[0]));
        // Placeholder shown until the time service answers.
        rgDescMatchText.text = "...";
        SytaVel.LeagueSystem.Instance.MyTimeService.GetTime((DateTime t) => {
            int week = SytaVel.LeagueSystem.Instance.GetCurrentWeek(t);
            int number = 0;
            // Weeks 0 to 2 select the three configured active matches; any other week leaves
            // number at 0, the first entry of LeagueMatchs.
            switch (week)
            {
                case 0:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive1;
                    break;
                case 1:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive2;
                    break;
                case 2:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive3;
                    break;
            }
            string desc = LeagueRewards.Instance.LeagueMatchs[number].FarsiTitle;
            // The title's '*' becomes daysTextFormat with its own '*' replaced by the league days,
            // so the day count is nested inside the title.
            desc = desc.Replace("*",LeagueRewards.Instance.daysTextFormat.Replace("*",SytaVel.LeagueSystem.Instance.LeagueDays.ToString()));
            rgDescMatchText.text = desc;
        }
        , null);
    }

    public void RegisterPageClose() {
        FirstRegisterPage.SetActive(false);
    }

    /// <summary>
    /// Tab choice order: not available in this version wins, then taking part in the current
    /// league, then having played the last league, else the awards tab. The register page opens
    /// when a league is running and the player has not joined it.
    /// </summary>
    public void Active()
    {
        if (SytaVel.LeagueSystem.Instance.IsOnline)
        {
            MyGameObject.SetActive(true);
            if (LeagueRewards.Instance.DontCanUseThisLeagueNotAvailbeInVersion == true)
            {
                CurrentTab = TabState.UpdateAvailbe;
            }
            else if (SytaVel.LeagueSystem.IsParticipating)
            {
                CurrentLeagueTabButton.interactable = SytaVel.LeagueSystem.IsParticipating;
                CurrentTab = TabState.CurrentLeague;
            }
            else if (SytaVel.LeagueSystem.WasParticipatingInLastLeague)
            {
                // Setting PastLeague first starts the last-league table fetch, even when the next
                // lines switch straight to Awards because a league is running.
                CurrentTab = TabState.PastLeague;
                if(SytaVel.LeagueSystem.IsLeagueRunning)
                {
                    CurrentTab = TabState.Awards;
                    ActiveRegisterPage();
                }
            }
            else
            {
                CurrentTab = TabState.Awards;
                if(SytaVel.LeagueSystem.IsLeagueRunning)
                {
                    ActiveRegisterPage();
                }
            }
            RefreshLayout();
        }
        // Runs whether or not the system is online, so the description is filled from the time
        // service even when the panel stayed closed.
        SytaVel.LeagueSystem.Instance.MyTimeService.GetTime((DateTime t) => {
            int week = SytaVel.LeagueSystem.Instance.GetCurrentWeek(t);
            int number = 0;
            switch (week)
            {
                case 0:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive1;
                    break;
                case 1:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive2;
                    break;
                case 2:
                    number = (int)LeagueRewards.Instance.CurrentLeagueMatchActive3;
                    break;
            }
            if (LeagueRewards.Instance.DontCanUseThisLeagueNotAvailbeInVersion == true)
            {
                DescText.text = LeagueRewards.Instance.NotAvailbleLeagueAndUpdatemessage;
            }
            else
            {
                string desc = LeagueRewards.Instance.LeagueMatchs[number].FarsiTitle;
                // Splits the description at the space nearest its middle, checking left then right
                // of the midpoint at each distance and skipping spaces next to digits. For
                // example, 'abcd efghi' (length 10) starts at 5, finds the space at 4 and becomes
                // ' efghi', a newline, then 'abcd', with the second part placed first. With no
                // suitable space the text stays on one line.
                int length = Mathf.FloorToInt(desc.Length / 2);
                int index = -1;

                for (int i = 0; i < length; i++)
                {
                    if (desc[length - i] == ' ' && !hasDigitAround(desc, length - i))
                    {
                        index = length - i;
                        break;
                    }
                    if (desc[length + i] == ' ' && !hasDigitAround(desc, length + i))
                    {
                        index = length + i;
                        break;
                    }
                }

                if (index != -1)
                {
                    string str1 = desc.Substring(0, index);
                    string str2 = desc.Substring(index);
                    desc = str2 + Environment.NewLine + str1;
                }

                // awdDescCatch is only refreshed while a league runs; otherwise Update overwrites
                // DescText with the countdown to the next league.
                if(SytaVel.LeagueSystem.IsLeagueRunning)
                {
                    awdDescCatch = desc.Replace("*", LeagueRewards.Instance.daysTextFormat.Replace("*", SytaVel.LeagueSystem.Instance.LeagueDays.ToString()));
                    DescText.text = awdDescCatch;
                }
            }
        }, null);
    }

    

    /// <summary>
    /// Reward and entry texts are rebuilt from LeagueRewards on each call, as fixed text around the
    /// amount with thousands separators from MathHelper.
    /// </summary>
    public void RefreshLayout()
    {
        Award2Text.text = "ﻪﻜﺳ " + MathHelper.GetStringWithComma(LeagueRewards.Instance.Rewards[0]) + " ﻝﻭﺍ ﺮﻔﻧ ﻩﺰﯾﺎﺟ";
        AwardCoinText.text = "ﻪﻜﺳ " + MathHelper.GetStringWithComma(LeagueRewards.Instance.Rewards[0]);
        RegisterCoinText.text = "ﻪﻜﺳ " + MathHelper.GetStringWithComma(LeagueRewards.Instance.EntryCoin);

        // When this version cannot use the league, the register and timer objects are hidden, both
        // ranking tabs are disabled and the update message replaces the description.
        if (LeagueRewards.Instance.DontCanUseThisLeagueNotAvailbeInVersion == true)
        {
            RegisterButtonObj.SetActive(false);
            NextLeagueTimeGameObject.SetActive(false);
            OtherRegisterPageStaff.SetActive(false);
            NotAvailbeStaff.SetActive(true);
            CurrentLeagueTabButton.interactable = false;
            PastLeagueTabButton.interactable = false;
            DescText.text = LeagueRewards.Instance.NotAvailbleLeagueAndUpdatemessage;
            Award2Text.text = string.Empty;
        }
        else
        {
            OtherRegisterPageStaff.SetActive(true);
            NotAvailbeStaff.SetActive(false);
            // Offline, the register button, next-league timer and tab interactivity are left as
            // they were.
            if (SytaVel.LeagueSystem.Instance.IsOnline)
            {
                // No league running: the next league's start time is shown instead of the register
                // button. Running and joined: no register button. Running and not joined: the
                // register button is shown and the timer hidden.
                if (!SytaVel.LeagueSystem.IsLeagueRunning)
                {
                    RegisterButtonObj.SetActive(false);
                    NextLeagueTimeGameObject.SetActive(true);
                }
                else if (SytaVel.LeagueSystem.IsParticipating)
                {
                    RegisterButtonObj.SetActive(false);
                }
                else
                {
                    RegisterButtonObj.SetActive(true);
                    NextLeagueTimeGameObject.SetActive(false);
                }

                // Tab buttons follow participation, so the CurrentTab setter greys out the tabs
                // the player has no data for.
                CurrentLeagueTabButton.interactable = SytaVel.LeagueSystem.IsParticipating;
                PastLeagueTabButton.interactable = SytaVel.LeagueSystem.WasParticipatingInLastLeague;
            }
        }
    }

    public void OnUpdateClick()
    {
        Application.OpenURL(NecessaryInfo.Instance.CafeBazaarGameLink);
    }

    /// <summary>
    /// Loads the current ranking table, then asks for the seconds to league end. The countdown
    /// object is shown only after that second answer, which also sets TimeToEndLeague so Update
    /// starts polling.
    /// </summary>
    public void RefreshCurrentLeague()
    {
        if (refreshing)
        {
            return;
        }
        if (_currentLeagueCorotin != null)
            StopCoroutine(_currentLeagueCorotin);
        refreshing = true;
        CurrentLeagueTimeTextGameObject.SetActive(false);
        CurrentRankingTableClass.SetState(LeagueTableClass.States.PleaseWait);
        try
        {
            EndMarkObj.SetActive(false);
            SytaVel.LeagueSystem.GetRankingTable((List<SytaVel.LeagueSystem.LeaguePlayer> result) =>
            {
                // A Unity object destroyed before the server answered compares equal to null, so
                // the callback stops here.
                if(CurrentRankingTableClass == null)
                {
                    return;
                }
                CurrentRankingTableClass.SetState(LeagueTableClass.States.Loeaded, result.ToArray());
                try
                {
                    SytaVel.LeagueSystem.GetTimeToEndOfLeague((int second) =>
                    {
                        if(CurrentLeagueTimeTextGameObject == null)
                        {
                            return;
                        }
                        refreshing = false;
                        CurrentLeagueTimeTextGameObject.SetActive(true);
                        TimeToEndLeague = second;
                    });
                }
                catch (System.Exception)
                {
                    refreshing = false;
                    throw;
                }
                // The end mark shows once the league is no longer running.
                EndMarkObj.SetActive(!SytaVel.LeagueSystem.IsLeagueRunning);
            });
        }
        catch (System.Exception)
        {
            refreshing = false;
            CurrentRankingTableClass.SetState(LeagueTableClass.States.Error);
            throw;
        }

    }

    public void OnStartGameClick()
    {
        Deactive();
        MenuScene.Instance.ChangePanel(UIPanel.SelectCar);
    }

    private void Update()
    {
        // While the current-league tab and its countdown are visible and time remains, the end
        // time is requested from LeagueSystem again each frame and shown through
        // MathHelper.GetTimeString.
        if (CurrentLeagueTab.activeSelf
            && CurrentLeagueTimeTextGameObject.activeSelf
            && TimeToEndLeague > 0)
        {
            try
            {
                SytaVel.LeagueSystem.GetTimeToEndOfLeague((int second) =>
                {
                    TimeToEndLeague = second;
                    CurrentLeagueTimeText.text = MathHelper.GetTimeString(Mathf.RoundToInt(TimeToEndLeague));
                });
            }
            catch (System.Exception)
            {
                refreshing = false;
                throw;
            }
        }

        // Next-league polling is skipped entirely when the league is not available in this
        // version.
        if (LeagueRewards.Instance.DontCanUseThisLeagueNotAvailbeInVersion == true)
        {

        }
        else
        {
            try
            {
                SytaVel.LeagueSystem.GetTimeTStartOfNextLeague((int sec) =>
                {
                    string str = MathHelper.GetLongTimeString(Mathf.RoundToInt(sec));
                    // Same nearest-middle space split as in Active, applied to the long time
                    // string.
                    int length = Mathf.FloorToInt(str.Length / 2);
                    int index = -1;

                    for (int i = 0; i < length; i++)
                    {
                        if (str[length - i] == ' ' && !hasDigitAround(str, length - i))
                        {
                            index = length - i;
                            break;
                        }
                        if (str[length + i] == ' ' && !hasDigitAround(str, length + i))
                        {
                            index = length + i;
                            break;
                        }
                    }

                    if (index != -1)
                    {
                        string str1 = str.Substring(0, index);
                        string str2 = str.Substring(index);
                        str = str2 + Environment.NewLine + str1;
                    }
                    // A positive count updates the next-league timer if it is visible, and the
                    // description. While a league runs, the cached description is restored only
                    // when it differs; otherwise the time string plus fixed text is shown. Zero or
                    // less means the next league has started, so Active rebuilds the page.
                    if (sec > 0)
                    {
                        if (AwardTab.activeSelf && NextLeagueTimeGameObject.activeSelf)
                        {
                            NextLeagueTimeText.text = str;
                        }

                        if (SytaVel.LeagueSystem.IsLeagueRunning)
                        {
                            if (DescText.text != awdDescCatch)
                            {
                                DescText.text = awdDescCatch;
                            }
                        }
                        else
                        {
                            DescText.text = str + Environment.NewLine + "ﻪﻘﺑﺎﺴﻣ ﻉﻭﺮﺷ ﺎﺗ";
                        }
                    }
                    else
                    {
                        Active();
                    }
                });
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// True when the character just before or just after index is a digit; the bounds checks let
    /// index 0 and the last index be tested. This keeps the split from landing on a space that
    /// touches a number.
    /// </summary>
    private bool hasDigitAround(string text, int index)
    {
        if (index > 0 && char.IsDigit(text[index - 1]))
        {
            return true;
        }
        if (index < (text.Length - 1) && char.IsDigit(text[index + 1]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss with two-digit zero padding. For example, 3725 gives m = 62 and
    /// s = 5, then h = 1 and m = 2, so '01:02:05'. Fractions are floored, zero fields stay '00' and
    /// hours above 99 print all their digits.
    /// </summary>
    public string GetTimeWithFormat(float time)
    {
        int h;
        int m = Mathf.FloorToInt(time / 60.0f);
        int s = Mathf.FloorToInt(time % 60.0f);
        h = Mathf.RoundToInt(m / 60);
        m = Mathf.RoundToInt(m % 60);

        string strH, strM, strS;
        strH = strM = strS = "00";
        if (m > 0)
        {
            if (m > 9)
            {
                strM = m.ToString();
            }
            else
            {
                strM = "0" + m.ToString();
            }
        }

        if (h > 0)
        {
            if (h > 9)
            {
                strH = h.ToString();
            }
            else
            {
                strH = "0" + h.ToString();
            }
        }

        if (s > 0)
        {
            if (s > 9)
            {
                strS = s.ToString();
            }
            else
            {
                strS = "0" + s.ToString();
            }
        }

        return strH + ":" + strM + ":" + strS;
    }

    /// <summary>
    /// Registration is a score submission of 0 after sending the user's name, and the entry coin is
    /// taken only in the success callback. With too few coins a not-enough-coin dialog is shown;
    /// with enough coins but offline, nothing happens beyond closing the register page.
    /// </summary>
    public void RegisterToLeague()
    {
        Debug.Log("Register");
        if (FirstRegisterPage.activeSelf)
        {
            FirstRegisterPage.SetActive(false);
        }
        if (MainManager.Instance.Coin >= LeagueRewards.Instance.EntryCoin)
        {
            if (SytaVel.LeagueSystem.Instance.IsOnline)
            {
                AwardsPagePleaseWait.SetActive(true);
                SytaVel.LeagueSystem.SetServerName(UserManager.Instance.MyUsers.Name);
                try
                {
                    SytaVel.LeagueSystem.SubmitScore(0, (int result) =>
                    {
                        Debug.Log(Time.time + ":" + result);
                        MainManager.Instance.Coin -= LeagueRewards.Instance.EntryCoin;
                        AwardsPagePleaseWait.SetActive(false);
                        // The tab is made interactable before CurrentTab is set, so the setter
                        // does not give it the silver sprite; Active then re-picks the tab and
                        // layout for a participating player.
                        CurrentLeagueTabImage.sprite = ActiveTabSprite;
                        CurrentLeagueTabButton.interactable = true;
                        CurrentTab = TabState.CurrentLeague;
                        Active();
                    });
                }
                catch (System.Exception)
                {
                    AwardsPagePleaseWait.SetActive(false);
                    throw;
                }

            }
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Maps UI button indices 0, 1 and 2 to Awards, CurrentLeague and PastLeague; any other value
    /// does nothing.
    /// </summary>
    public void SetTabs(int n)
    {
        switch (n)
        {
            case 0:
                CurrentTab = TabState.Awards;
                break;
            case 1:
                CurrentTab = TabState.CurrentLeague;
                break;
            case 2:
                CurrentTab = TabState.PastLeague;
                break;
        }
    }

    public void Deactive()
    {
        MyGameObject.SetActive(false);
    }
}
