/*
 * Charges traffic fines and shows them one at a time. Each reported abuse other than Mooii is
 * matched against NecessaryInfo's fine table, coins are deducted, and a panel shows the fine's
 * name and price. A fine that arrives while the panel is up waits in ShowList. Update hides the
 * panel after three seconds, and each hide brings the next queued fine back two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MulctManager : MonoBehaviour {
	
	private static MulctManager _refrence = null;

	private mulctUiState _currentUiState;
	
	public Animator UIAnimator;
	
	public List<NecessaryInfo.AbuseInfo> PlayerAbuses;
	
	public Text AbuseNameText;
	public Text AbusePriceText;

	public List<NecessaryInfo.AbuseInfo> ShowList;
	
	private float tt = 0;
	
	public static MulctManager Instance
	{
		get
		{
			return _refrence;
		}
	}
	
	void Awake() {
		_refrence = this;
	}
	
	void OnDisable() {
		Destroy (_refrence);
	}
	
	public mulctUiState CurrentUiState {
		get {
			return this._currentUiState;
		}
		set {
			_currentUiState = value;
		}
	}

	// Use this for initialization
	void Start () {
		CoreManager.Instance.OnPlayerAbusedPoliceEvent += new System.Action<Abuse> (Instance_OnPlayerAbusedPoliceEvent);
	}

	void Instance_OnPlayerAbusedPoliceEvent (Abuse obj)
	{
		if (obj != Abuse.Mooii) {
			PlayerAbused (obj); 
		}
	}

	/// <summary>
	/// Every table entry of this type is appended, and coins drop by the price of the last one
	/// appended: with 1000 coins and a 150 fine, 850 remain.
	/// </summary>
	public void PlayerAbused(Abuse A){
		NecessaryInfo.AbuseInfo c = null;
		for (int i = 0; i < NecessaryInfo.Instance.TrafficAbused.Length; i++) {
			if(NecessaryInfo.Instance.TrafficAbused[i].Type == A){
				c = NecessaryInfo.Instance.TrafficAbused[i];
				PlayerAbuses.Add(c);
			}
		}

		MainManager.Instance.Coin -= PlayerAbuses[PlayerAbuses.Count-1].Price;
		ShowMulctUI (c);
	}
	
	public void ShowMulctUI(NecessaryInfo.AbuseInfo a){
		if(UIAnimator.GetBool("Show")){
			ShowList.Add (a);
		}else{
			// The three-second display timer restarts only when the panel opens from hidden.
			tt = 0;
			AbuseNameText.text = a.FarsiName;
			AbusePriceText.text = NecessaryInfo.Instance.FarsiCoinName + " " + a.Price.ToString ();
			UIAnimator.SetBool ("Show", true);
		}
	}
	
	public void HideMulctUI(){
		UIAnimator.SetBool ("Show", false);
		if(ShowList.Count > 0){
			Invoke ("ShowAgain", 2f);
		}
	}
	
	void ShowAgain(){
		ShowMulctUI (ShowList [0]);
		ShowList.Remove (ShowList [0]);
	}

	void Update(){
		if(UIAnimator.GetBool("Show")){
			if(tt<3){
				tt+=Time.deltaTime;
			}else{
				HideMulctUI();
			}
		}
	}
}
