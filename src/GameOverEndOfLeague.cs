/*
 * Shows an end-of-league panel. Close hides it and runs the callback given to Active, so Active
 * must come first. ShowResult requests the ranking table, discards the result and loads the menu.
 */
using SytaVel;
using System;
using UnityEngine;

public class GameOverEndOfLeague : MonoBehaviour
{
    public GameObject MyGameObject;
   

    Action onEnd;
    void Awake()
    {
        MyGameObject.SetActive(false);
    }

    public void Active(Action OnEnd)
    {
        onEnd = OnEnd;
        MyGameObject.SetActive(true);
    }
    public void ShowResult()
    {
        LeagueSystem.GetRankingTable(result => { });
        SceneLoader.Instance.Load(Scenes.Menu);
    }
    public void Close()
    {
        MyGameObject.SetActive(false);
        onEnd();
    }
}
