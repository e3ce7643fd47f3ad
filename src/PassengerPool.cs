/*
 * Builds a fixed-size pool of passenger objects from the prefabs that the current user's level
 * unlocks. Each instance is parented under this object and deactivated. Callers then take a free
 * item, meaning one whose Active flag is false, either by scanning from the start or by random
 * draws.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassengerPool : MonoBehaviour 
{
	public bool 				RandomCreateMode;
	public int 					Count;
	public EnvironmentObject[] 	Items;
	public PassengerClassLevel[] EOP;
	bool[]						EOPB;
	Transform                   _myTransform;
	[System.Serializable]
	public class PassengerClassLevel
	{
		[HideInInspector]
		public string Name;
		public GameObject Prefab;
		public int MinLevel;
	}
	void OnValidate()
	{
		for (int i = 0; i < EOP.Length; i++) 
		{
			if (EOP [i].Prefab) 
			{
				// Inspector label: the prefab name, followed by the minimum level unless MinLevel
				// is zero.
				EOP [i].Name = EOP [i].Prefab.name + " " + ((EOP [i].MinLevel != 0) ? ("- Min Level : " + EOP [i].MinLevel) : (string.Empty));
			}
		}
	}
	void Awake()
	{
		_myTransform = transform;
		List<GameObject> AListObject = new List<GameObject>();

		for (int i = 0; i < EOP.Length; i++) 
		{
			if (EOP [i].MinLevel <= UserManager.Instance.MyUsers.Level) 
			{
				AListObject.Add (EOP [i].Prefab);
			}
		}

		// Makes p full rounds over every unlocked prefab, then p2 leftover copies taken from the
		// first prefabs. With Count 10 and three prefabs, p is 3 and p2 is 1, so prefab 0 gets
		// four copies. At least one prefab must qualify, or this division throws.
		int p = Count / AListObject.Count;
		int p2 = Count -  p * AListObject.Count;
		int si = 0;

		Items = new EnvironmentObject[Count];

		for (int i = 0; i < p; i++)
		{
			for (int j = 0; j < AListObject.Count; j++)
			{
				Items [si] = (GameObject.Instantiate (AListObject [j]) as GameObject).GetComponent<EnvironmentObject>();
				Items[si].name = name + si;
				Items [si].MyTransform.parent = _myTransform;
				Items[si].Deactive();
				si++;
			}
		}

		for (int i = 0; i < p2; i++)
		{
			Items [si] = (GameObject.Instantiate (AListObject [i]) as GameObject).GetComponent<EnvironmentObject>();
			Items[si].name = name + si;
			Items [si].MyTransform.parent = _myTransform;
			Items[si].Deactive();
			si++;
		}
	}
	public EnvironmentObject GetFreeItem()
	{
		for (int i = 0; i < Items.Length; i++) 
		{
			if(Items[i].Active == false)
			{
				return Items[i];
			}
		}
		return null;
	}
	public EnvironmentObject GetFreeRandom()
	{
		int debugg = 0;
		int randomINdex = Random.Range (0, Items.Length);
		while (true) 
		{
			// Gives up after 20 draws and returns null, even when a free item exists.
			if (++debugg > 20) 
			{
				Debug.Log (name + "Dont Find ...!");
				return null;
			}
			randomINdex = Random.Range (0, Items.Length);
			if (Items[randomINdex].Active== false) 
			{
				return Items[randomINdex];
			}
		}
	}
}
