/*
 * Toggles groups of scene objects. Buildings, trees and shadow objects each switch on or off
 * together, and Foga cycles through the fog objects one at a time. Start hides every fog object
 * first.
 */
using UnityEngine;

public class DeactiveEditor : MonoBehaviour {
    public GameObject[] Buildings, Trees, ShadowSytem;
    public int fogNumber;
    public GameObject[] Fog;
	void Start () {
        for (int i = 0; i < Fog.Length; i++)
        {
            Fog[i].SetActive(false);
        }
	}
    /// <summary>
    /// Hides all fog objects, then shows only the one at the incremented fogNumber. After the last
    /// one it shows none and stores -1, so the next call shows index 0. With three fog objects and
    /// fogNumber at 0, calls show 1, 2, none, then 0, 1, 2, none.
    /// </summary>
    public void Foga()
    {
        fogNumber++;
        for (int i = 0; i < Fog.Length; i++)
        {
            Fog[i].SetActive(false);
        }
        if (fogNumber == Fog.Length)
        {
            fogNumber = -1;
        }
        else
        {
            Fog[fogNumber].SetActive(true);
        }
    }
    public void BuildingDeactive()
    {
        // Element 0 decides the direction for the whole group, so mixed states all end up opposite
        // to it. The array needs at least one entry. The same pattern is used for shadows and
        // trees.
        if (Buildings[0].activeSelf)
        {
            for (int i = 0; i < Buildings.Length; i++)
            {
                Buildings[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Buildings.Length; i++)
            {
                Buildings[i].SetActive(true);
            }
        }
    }
    public void ShadowDeactive()
    {
        if (ShadowSytem[0].activeSelf)
        {
            for (int i = 0; i < ShadowSytem.Length; i++)
            {
                ShadowSytem[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < ShadowSytem.Length; i++)
            {
                ShadowSytem[i].SetActive(true);
            }
        }
    }
    public void TreesDeactive()
    {
        if (Trees[0].activeSelf)
        {
            for (int i = 0; i < Trees.Length; i++)
            {
                Trees[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Trees.Length; i++)
            {
                Trees[i].SetActive(true);
            }
        }
    }
}
