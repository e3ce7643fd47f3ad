/*
 * A league ranking table: a please-wait sign while the ranking loads, an error sign when it
 * fails, and one row per player (rank, name, score, and a mark on the local player's row).
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueTableClass : MonoBehaviour
{
    public enum States
    {
        PleaseWait,
        Loeaded,
        Error
    }

    public States CurrentState;

    public GameObject PleaseWaitObj;
    public GameObject ErrorObj;

    public GameObject[] Rows;
    public Text[] RankTexts;
    public Text[] NameTexts;
    public Text[] ScoreTexts;
    public GameObject[] MeMarks;

    public void SetState(States state, SytaVel.LeagueSystem.LeaguePlayer[] players = null)
    {
        CurrentState = state;
        PleaseWaitObj.SetActive(state == States.PleaseWait);
        ErrorObj.SetActive(state == States.Error);
        if (players == null)
        {
            return;
        }
        for (int i = 0; i < Rows.Length; i++)
        {
            Rows[i].SetActive(i < players.Length);
            if (i < players.Length)
            {
                RankTexts[i].text = players[i].Rank.ToString();
                NameTexts[i].text = RTLService.RTL.GetText(players[i].Name);
                ScoreTexts[i].text = MathHelper.GetStringWithComma(players[i].Score);
                MeMarks[i].SetActive(players[i].IsMe);
            }
        }
    }
}
