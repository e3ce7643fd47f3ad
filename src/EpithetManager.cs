/*
 * Tracks experience toward a list of ranks. The rank index is stored through PlayerData, while
 * MyXp lives only in this component.
 */
using UnityEngine;

public class EpithetManager : MonoBehaviour {

    public Epithet[] Epithets;

    public int CurrentEpithetPos
    {
        get { return PlayerData.GetInt("CurrentEpithetsPos", 0); }
        set { PlayerData.SetInt("CurrentEpithetsPos", value); }
    }
    public int MyXp ;

    public void AddXp(int xp)
    {

        // Below the last rank, reaching ValueSize carries the excess over and advances one rank.
        // For example, ValueSize 100, MyXp 95 and xp 10 give MyXp 5. At most one rank is gained
        // per call.
        if (CurrentEpithetPos < Epithets.Length-1)
        {
            if (MyXp + xp < Epithets[CurrentEpithetPos].ValueSize)
            {
                MyXp += xp;
            }
            else if (MyXp + xp >= Epithets[CurrentEpithetPos].ValueSize)
            {
                int s =(MyXp + xp) - Epithets[CurrentEpithetPos].ValueSize;
                MyXp = s;
                CurrentEpithetPos++;
                
            }
        }
        else
        {
            // On the last rank, experience is capped at its ValueSize.
            if (MyXp + xp <= Epithets[CurrentEpithetPos].ValueSize)
            {
                MyXp += xp;
            }
            else 
            {
                MyXp = Epithets[CurrentEpithetPos].ValueSize;
            }
        }
    }

    void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
        {
            AddXp(10);
        }
    }

    #region Class
    [System.Serializable]
    public class Epithet
    {
        public string Title;
        public int ValueSize;
        public int Award;
    }

    #endregion
}
