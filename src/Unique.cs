/*
 * Hands out random integers not handed out before and remembers them across sessions. The used
 * numbers live in MyUniqueNumber and are saved as a comma-joined string under the player key
 * "MyUnique". Start reads them back. CreateInt draws until it finds an unused value, records it
 * and saves at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  A class for the purpose of making a number unique and uncommon for a module in a project. so we have a list of numbers otherWise it is comlicated 
/// </summary>
public class Unique : MonoBehaviour
{
    #region *** _refrence ***
    /// <summary>
    /// Set by the latest Awake; OnDisable clears it when this copy is the one it refers to.
    /// </summary>
    static Unique _refrence = null;
    public static Unique Instance
    {
        get { return _refrence; }
    }
    void Awake()
    {
        _refrence = this;
    }
    void OnEnable()
    {
        if (_refrence == null)
            _refrence = this;
    }
    void OnDisable()
    {
        if (_refrence == this)
            _refrence = null;
    }
    #endregion _refrence
    public List<int> MyUniqueNumber;
    public string _catchName;
    private string _catchUnique;

    void Start()
    {
        Load();
    }

    /// <summary>
    /// Stored through PlayerData, so each username keeps its own list.
    /// </summary>
    public string MyUniqueString
    {
        get { return PlayerData.GetString("MyUnique", string.Empty) ; }
        set{PlayerData.SetString("MyUnique",value);}
    }

    public void Load()
    {
        if(MyUniqueString!=null)
        {
            // Empty entries are dropped, which discards the trailing comma Save writes, so "3,7,"
            // loads as 3 and 7. Load appends to the list without clearing it.
            string[] _catch = MyUniqueString.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _catch.Length; i++)
			{
                MyUniqueNumber.Add(int.Parse(_catch[i]));
			}
        }
    }

    public void Save()
    {
        _catchUnique = null;
        for (int i = 0; i < MyUniqueNumber.Count; i++)
        {
            // Each number is followed by a comma, so [3, 7] saves as "3,7,". _catchUnique starts
            // null, and the first += treats null as empty.
            _catchUnique += MyUniqueNumber[i].ToString() + ",";
        }
        MyUniqueString = _catchUnique;
    }

    /// <summary>
    /// Linear search; false means n is already taken.
    /// </summary>
    public bool AvailabeInt(int n)
    {
        for (int i = 0; i < MyUniqueNumber.Count; i++)
        {
            if(MyUniqueNumber[i]==n)
            {
                return false;
            }
        }
        return true;
    }

    public int CreateInt(int min, int max)
    {
        // Random.Range with ints excludes max, so CreateInt(1, 10) returns a value from 1 to 9. At
        // least one unused value must remain in that range, or the loop keeps drawing.
        int _catch = UnityEngine.Random.Range(min, max);

        while (!AvailabeInt(_catch))
        {
            _catch = UnityEngine.Random.Range(min, max);
        }
        MyUniqueNumber.Add(_catch);
        Save();
        return _catch;
    }
}
