/*
 * Shows the ranking table at a league's end. Active opens the page in a wait state, fetches either
 * the current or the last league's table and fills it from the callback. OKing the page hides it
 * and hands the rank given to Active back to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LeagueEndPageUI : MonoBehaviour
{
    public GameObject MyGameObject;
    public LeagueTableClass MyTable;

    private int _myRank;
    private Action<int> onEnd;

    private void Awake()
    {
        MyGameObject.SetActive(false);
    }

    public void Active(SytaVel.LeagueState state, int myRank, Action<int> OnEnd)
    {
        onEnd = OnEnd;
        _myRank = myRank;
        MyGameObject.SetActive(true);
        MyTable.SetState(LeagueTableClass.States.PleaseWait, new SytaVel.LeagueSystem.LeaguePlayer[0]);
        try
        {
            if (state == SytaVel.LeagueState.Current)
            {
                // Loading the current table also clears MainManager's LeagueEnded flag.
                SytaVel.LeagueSystem.GetRankingTable((List<SytaVel.LeagueSystem.LeaguePlayer> rank) =>
                {
                    MyTable.SetState(LeagueTableClass.States.Loeaded, rank.ToArray());
                    MainManager.Instance.LeagueEnded = false;
                });
            }
            else
            {
                SytaVel.LeagueSystem.GetLastLeagueRankingTable((List<SytaVel.LeagueSystem.LeaguePlayer> rank) =>
                {
                    MyTable.SetState(LeagueTableClass.States.Loeaded, rank.ToArray());
                });
            }
        }  
        catch (Exception)
        {
            // Only errors thrown while starting the request land here; the table shows its error
            // state and the exception is rethrown.
            MyTable.SetState(LeagueTableClass.States.Error, new SytaVel.LeagueSystem.LeaguePlayer[0]);
            throw;
        }

    }

    public void OnClickOk()
    {
        MyGameObject.SetActive(false);
        onEnd(_myRank);
    }
}
