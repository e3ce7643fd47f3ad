/*
 * One quest: its type, parameters (param[0] is the amount to reach, the others narrow the type,
 * e.g. a passenger, car or obstacle kind, a speed or a distance range), its rewards and the progress
 * made toward param[0]. QuestManager saves the progress under "qv0-2".
 */
using UnityEngine;

[System.Serializable]
public class Quest {
	public QuestType type;
	public int[] param;
	public int rewardCoins;
	public bool isNotAvailable;
	public int xp;

	private float progress;

	public float ProgressFloat {
		get { return progress; }
	}

	public int Progress {
		get { return (int)progress; }
	}

	public float ProgressPercent {
		get { return progress / param[0]; }
	}

	public bool Finished {
		get { return ProgressPercent >= 1; }
	}

	public void SetProgress( float value ) {
		progress = value;
	}

	public void ProgressHappened( float amount ) {
		progress = Mathf.Min( progress + amount, param[0] );
	}

	public void Reset() {
		progress = 0;
	}

	public string GetDescriptionText() {
		return QuestManager.Instance.GetQuestDescText( this );
	}

	/// <summary>
	/// A quest and its one-game-round variant (CoverDistance and CoverDistanceOneGame) are one family.
	/// </summary>
	public static bool IsThisQuestsFromAFamily( QuestType t1, QuestType t2 ) {
		return t1.ToString().Replace( "OneGame", "" ) == t2.ToString().Replace( "OneGame", "" );
	}
}
