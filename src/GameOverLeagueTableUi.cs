/*
 * Shows the league table after a game. Acitve first fills the table with the current league's
 * players and shows a loader, then replaces the rows with the ranking returned by LeagueSystem. It
 * also asks the time service for the current time, picks the league match for the current week,
 * and writes its title, split into two lines, into DescText. Close hides the panel and runs the
 * stored callback.
 */
using SytaVel;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverLeagueTableUi : MonoBehaviour
{
    public GameObject MyGameObject;
    public LeagueTableClass Table;
    public Text DescText;

    public GameObject LoadingGameObject;

    Action onEnd;
    void Awake()
    {
        MyGameObject.SetActive(false);
    }

    public void Acitve(Action OnEnd)
    {
        onEnd = OnEnd;
        MyGameObject.SetActive(true);
        Table.SetState(LeagueTableClass.States.Loeaded, LeagueSystem.Instance.CurrentLeague.MyPlayers.ToArray());
        LoadingGameObject.SetActive(true);
        try
        {
            LeagueSystem.GetRankingTable(rank =>
            {
                // The callback can arrive after the object is destroyed; Unity's null check on
                // destroyed objects makes it return early then.
                if (LoadingGameObject == null)
                    return;
                Table.SetState(LeagueTableClass.States.Loeaded, rank.ToArray());
                LoadingGameObject.SetActive(false);
            });
        }
        catch (Exception)
        {
            // Only exceptions thrown synchronously by the request arrive here; the loader is
            // hidden and the exception rethrown, so the title lookup below never runs.
            if (LoadingGameObject == null)
                return;
            LoadingGameObject.SetActive(false);
            throw;
        }
        

        LeagueSystem.Instance.MyTimeService.GetTime(t =>
        {
            var week = LeagueSystem.Instance.GetCurrentWeek(t);
            int indexOfLeage = 0;
            // Weeks 0 to 2 map to the three active matches; any other week falls back to index 0.
            switch (week)
            {
                case 0:
                    indexOfLeage = (int)LeagueRewards.Instance.CurrentLeagueMatchActive1;
                    break;
                case 1:
                    indexOfLeage = (int)LeagueRewards.Instance.CurrentLeagueMatchActive2;
                    break;
                case 2:
                    indexOfLeage = (int)LeagueRewards.Instance.CurrentLeagueMatchActive3;
                    break;
                default:
                    break;
            }
            var text = LeagueRewards.Instance.LeagueMatchs[indexOfLeage].FarsiTitle;
            int halfLenght = Mathf.FloorToInt(text.Length / 2);
            int splitIndex = -1;
            // Searches outward from the middle for a space with no digit beside it, checking left
            // before right at each distance. For "ab cd ef" (length 8, half 4), i=1 finds the
            // space at index 5.
            for (int i = 0; i < halfLenght; i++)
            {
                if (text[halfLenght - i] == ' ' && !hasDigitAround(text, halfLenght - i))
                {
                    splitIndex = halfLenght - i;
                    break;
                }
                if (text[halfLenght + i] == ' ' && !hasDigitAround(text, halfLenght + i))
                {
                    splitIndex = halfLenght + i;
                    break;
                }
            }
            if (splitIndex != -1)
            {
                var line1 = text.Substring(0, splitIndex);
                var line2 = text.Substring(splitIndex);
                // The halves are swapped, so the example becomes " ef" on the first line, keeping
                // its leading space, and "ab cd" on the second.
                text = line2 + Environment.NewLine + line1;
            }
            // Each "*" in the title becomes daysTextFormat, with its own "*" replaced by
            // LeagueDays.
            DescText.text = text.Replace("*", LeagueRewards.Instance.daysTextFormat.Replace("*", LeagueSystem.Instance.LeagueDays.ToString()));
        }, null);
        }
    /// <summary>
    /// Checks only the characters immediately before and after index, skipping a side that is out
    /// of range.
    /// </summary>
    bool hasDigitAround(string text, int index)
    {
        if (index > 0)
        {
            if (char.IsDigit(text[index - 1]))
                return true;
        }

        if (index < text.Length - 1)
        {
            if (char.IsDigit(text[index + 1]))
                return true;
        }
        return false;
    }
    public void Close()
    {
        MyGameObject.SetActive(false);
        onEnd();
    }
}
