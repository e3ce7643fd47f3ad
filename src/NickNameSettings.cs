/*
 * Holds the ordered rank titles with their point thresholds, and answers which title the user's
 * current level has and which comes next. The array is filled in the editor, either by importing
 * lines from a text file or by recomputing the points with a growing increment. The properties
 * then index it by UserManager's level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class NickName
{
    public string title;
    public int points;
}

public class NickNameSettings : MonoBehaviour {

    private static NickNameSettings _instance;
    public static NickNameSettings Instance
    {
        get
        {
             return  _instance ;
        }
    }

    public int firstLevelUpPoints;
    public NickName[] nicknames;
    public NickName lastNickname;

    /// <summary>
    /// Whichever instance wakes last becomes Instance. Before any Awake runs, Instance is null.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    [ContextMenu("Import")]
    void import()
    {
        StreamReader sr = new StreamReader(@"C:\taxido\nicknames.txt");
        
        List<NickName> arr = new List<NickName>();
        int index = 0;
        while (!sr.EndOfStream)
        {
            NickName nn = new NickName();
            nn.title = RTLService.RTL.GetText(sr.ReadLine().Trim());
            nn.points = index;
            // Thresholds go 0, then firstLevelUpPoints, then times 1.5 truncated each time. With
            // 100 that is 0, 100, 150, 225, 337. The index also advances for blank lines, which
            // are dropped, so a blank line skips a threshold.
            index = (index == 0) ? firstLevelUpPoints : (int)(index * 1.5f);

            if (!string.IsNullOrEmpty(nn.title))
            {
                arr.Add(nn);
            }

        }
        sr.Close();

        nicknames = arr.ToArray();

        Debug.Log(arr.Count + " nicknames imported.");
    }

    [ContextMenu("Calculate Points")]
    void calculate()
    {
        for (int i = 1; i <= nicknames.Length; i++)
        {
            int levelPoints = 0;
            if (i == 1)
            {
                levelPoints = 0;
            }
            else
            {
                // Overwrites the points with a running sum whose step grows by 2 per level. With
                // firstLevelUpPoints 100 the points are 0, 100, 202, 306.
                levelPoints = firstLevelUpPoints + (i - 2) * 2;
            }
            if (i > 1)
            {
                nicknames[i - 1].points = levelPoints + nicknames[i-2].points;
            }
            else
            {
                nicknames[i - 1].points = levelPoints;
            }

        }
    }

    public NickName CurrentNickname
    {
        get
        {
            // Level must be a valid index into nicknames, or this throws.
            return  nicknames[UserManager.Instance.MyUsers.Level] ;
        }
    }

    public NickName NextNickname
    {
        get
        {
            if (UserManager.Instance.MyUsers.Level + 1 < nicknames.Length)
            {               
                return nicknames[UserManager.Instance.MyUsers.Level + 1];
            }
            else
            {
                // Past the last entry, lastNickname is returned instead.
                return lastNickname;
            }
            
        }

    }

    public int PointsNeededToNextNickname
    {
        get
        {
            if(UserManager.Instance.MyUsers.Level+1 < nicknames.Length)
            { 
                // Returns the next entry's cumulative threshold, not the difference from the
                // current points. It returns -1 when there is no next entry.
                return nicknames[UserManager.Instance.MyUsers.Level + 1].points;
            }
            return -1;
        }
    }




    public bool IsLastLevel
    {
        get
        {
            if(UserManager.Instance.MyUsers.Level + 1 < nicknames.Length)
                return false;
            return true;
        }
    }



}
