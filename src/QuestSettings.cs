/*
 * Holds per-type quest texts and flags in inspector arrays indexed by the integer value of
 * QuestType, and exposes the last awakened instance through Instance.
 */
using UnityEngine;

public class QuestSettings : MonoBehaviour {

	private static QuestSettings _instance;
	public static QuestSettings Instance {
		get { return _instance; }
	}

	public string[] editorDescText;
	public string[] descText;
	public string[] toGoText;
	public bool[] isOneGameRoundQuest;
	public bool[] IsNotAvailable;
	public string sideWalkText;

	void Awake() {
		_instance = this;
	}

	public string GetDescriptionText( QuestType t ) {
		int index = (int)t;
		return descText[index];
	}
}
