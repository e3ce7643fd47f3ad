/*
 * Builds a fixed set of pedestrians in Awake, spreading Count evenly over the types whose MinLevel
 * the user has reached, and hands out inactive ones on request.
 */
using UnityEngine;
using System.Collections.Generic;
public class PasserPool : MonoBehaviour {
	[System.Serializable]
	public class PasserClassLevel{
		[HideInInspector]
		public string Name;
		public PassengerType Prefab;
		public int MinLevel = 0;
	}
	public bool RandomCreateMode;



	public int Count;
	public EnvironmentObject[] Items;
	public PasserClassLevel[] EOP;
	bool[] EOPB;
	Transform _myTransform;
	/// <summary>
	/// Labels each inspector entry with its type and, when it is nonzero, its minimum level.
	/// </summary>
	void OnValidate(){
		for (int i =0; i < EOP.Length; i++) {
			EOP [i].Name = EOP [i].Prefab.ToString () + " " + ((EOP [i].MinLevel != 0) ? "- Min Level : " + EOP [i].MinLevel.ToString () : string.Empty);
		}
	}
	void Awake(){
		_myTransform = transform;
		List<PassengerType> tempLPT = new List<PassengerType> ();
		for (int i = 0; i < EOP.Length; i++) {
			if (EOP [i].MinLevel <= UserManager.Instance.MyUsers.Level) {
				tempLPT.Add (EOP [i].Prefab);
			}
		}
		// Count 10 over 3 allowed types gives n=3 full rounds (9 items) and m=1 extra, and the
		// extras go to the first types in order.
		int n = Count / tempLPT.Count;
		int m = Count - (n * tempLPT.Count);
		int cPr = 0;
		Items = new EnvironmentObject[Count];

		for (int j = 0; j < n; j++) {
			for (int i = 0; i < tempLPT.Count; i++) {



				Items [cPr] = Instantiate (DataBase.Instance.PasserPrefab).GetComponent<EnvironmentObject> ();

				Items [cPr].GetComponent<Passer> ().SetModel (tempLPT [i]);
				Items [cPr].name = name + cPr.ToString ();
				Items [cPr].MyTransform.parent = _myTransform;
				// Each item is deactivated as soon as it is created, so it starts out free.
				Items [cPr].Deactive ();
				cPr++;
			}
		}

		for (int i = 0; i < m; i++) {
			
			Items [cPr] = Instantiate (DataBase.Instance.PasserPrefab).GetComponent<EnvironmentObject> ();
			Items [cPr].GetComponent<Passer> ().SetModel (tempLPT [i]);
			Items [cPr].name = name + cPr.ToString ();
			Items [cPr].MyTransform.parent = _myTransform;
			Items [cPr].Deactive ();
			cPr++;
		}

	}
    /// <summary>
    /// Returns the first inactive item in array order, or null when all are active.
    /// </summary>
    public EnvironmentObject GetFreeItem(){
		
        for(int i = 0; i < Items.Length; i++){
			
            if(Items[i].Active == false){
                return Items[i];
            }
			
        }
        return null;
    }
	/// <summary>
	/// Tries random indices up to 20 times and returns null if none of them was free, even when
	/// free items exist elsewhere.
	/// </summary>
	public EnvironmentObject GetFreeRandom(){
		int CT = 0;
		
		int r = Random.Range(0,Items.Length);
		while( ++CT <= 20){
			r = Random.Range(0,Items.Length);
			if(Items[r].Active == false){
				return Items[r];
			}
		}
		Debug.Log(name + "Dont Find ...!");
		return null;
	}
}
