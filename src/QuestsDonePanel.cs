/*
 * End-of-run quest results panel. Activate(bools) fills the slot and replacement rows, totals XP
 * and fill time for finished quests, sets the XP sliders to the current nickname band, and sets
 * animator bools Q1–Q3 after one second. Animation events relayed by the listener call LineDone
 * for each completed row and HandIsDone. Once the XP fill finishes and the hand event arrives,
 * OperationsDone reaches 2 and BringNewQuests replaces the finished quests, after which
 * PrepareToEnd reveals the next button. Until then the skip button raises Time.timeScale;
 * afterwards it exits and commits the XP.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestsDonePanel : WindowBase 
{
	public Animator myAnimator;

	public Animator replacementAnimator;

	public QuestDoneSlot[] slots;

	public QuestDoneSlot[] replacementQuests;

	public Slider[] xpSliders;

	public Text[] nicknameTexts;

	public NewNicknameWindow newNicknamewindow;

	public GameObject replacementQuestsGameObject;

	public SpeedPerClickStructure[] animationSpeeds;

	public GameObject nextButtonGameObject;

	public Text newQuestsText;

	public Button skipButton;

	public GameObject[] sliderGameobjects;

	public string newQuestsString;


	private float time;
	private float addingDuration;
	private int addingXp;

	private int lastLineIndex;

	private int clicks;

	private int startAmount;
	private int finishAmount;

	private bool isAnimating;

	private bool isEnded;
	private bool xpAdded;

	private int operationsDone;

	public Animator exitAnimator;

	/// <summary>
	/// Counts the two completions that gate new quests: the end of the XP fill in Update and
	/// HandIsDone. BringNewQuests starts exactly when the count hits 2.
	/// </summary>
	private int OperationsDone
	{
		get{ return operationsDone;}
		set
		{
			operationsDone = value;
			if(operationsDone == 2)
			{
				StartCoroutine (BringNewQuests ());
			}
		}
	}

	public void HandIsDone ()
	{
		OperationsDone++;
	}

	public void Activate (bool  quest1Done, bool quest2Done, bool quest3Done)
	{
		isEnded = false;
		addingXp = 0;
		addingDuration = 0f;

		// The quest bools only drive the animator; the XP total comes from QuestManager's Finished
		// flags.
		for(int i = 0; i < slots.Length; i++)
		{
			slots[i].SetQuest (i);
			slots[i].HideImage ();
			replacementQuests [i].SetQuest (i);
			replacementQuests [i].HideImage ();

			if(QuestManager.Instance [i].Finished)
			{
				addingXp += QuestManager.Instance [i].xp;
				// Each finished quest adds half a second of fill time. For example, quests worth
				// 50 and 30 xp give 80 xp over 1 s.
				addingDuration += .5f;
				lastLineIndex = i;
			}
		}
			
		SetNicknamesTexts ();

		for(int i = 0; i < xpSliders.Length; i++)
		{
			// Sliders span from the current nickname's points to the next nickname's points,
			// starting at the user's stored Xp.
			xpSliders[i].minValue = NickNameSettings.Instance.CurrentNickname.points;
			xpSliders[i].maxValue = NickNameSettings.Instance.NextNickname.points;
			xpSliders[i].value = UserManager.Instance.MyUsers.Xp;
		}

		newNicknamewindow.Deactivate ();

		replacementQuestsGameObject.SetActive(true);
		if(nextButtonGameObject != null)
		{
			nextButtonGameObject.SetActive (false);
		}

		skipButton.interactable = false;

		// Base Activate runs Activating, which sets slider visibility, before the window object is
		// shown.
		Activate ();

		StartCoroutine (_SetAnimatorParameters (quest1Done, quest2Done, quest3Done));
	}

	protected override void Activating ()
	{
		base.Activating ();
		// On the last level the slider objects are hidden. Update then does nothing while the
		// first of them is inactive.
		bool active = !NickNameSettings.Instance.IsLastLevel;
		for(int i = 0; i < sliderGameobjects.Length; i++)
		{
			sliderGameobjects[i].SetActive (active);
		}
	}

	private void SetNicknamesTexts ()
	{
		Text nicknameLeague = nicknameTexts [0];
		string cLeague = "- "+ NickNameSettings.Instance.CurrentNickname.title+" -";
		nicknameTexts [1].text = cLeague;
		nicknameLeague.text = cLeague;
	}

	private IEnumerator _SetAnimatorParameters (bool quest1Done, bool quest2Done, bool quest3Done)
	{
		// The skip button unlocks after 0.25 s, and the quest animations start 1 s in.
		yield return new WaitForSeconds (.25f);
		skipButton.interactable = true;
		yield return new WaitForSeconds (.75f);
		myAnimator.SetBool ("Q1", quest1Done);
		myAnimator.SetBool ("Q2", quest2Done);
		myAnimator.SetBool ("Q3", quest3Done);
	}

	public void LineDone (int line)
	{
		// Only the first completed row starts the XP fill; every row pays its own coin reward and
		// shows its tick.
		if(!xpAdded)
		{
			xpAdded = true;
			AddXP ();
		}
		AddCoin (line);
		slots [line].ShowImage ();
		replacementQuests [line].ShowImage ();
	}

	private void AddCoin (int index)
	{
		int MyReward = QuestManager.Instance [index].rewardCoins;
		MainManager.Instance.Coin += MyReward;
		Debug.Log ("Cooooin Quest");
	}

	private void AddXP ()
	{
		startAmount = UserManager.Instance.MyUsers.Xp;
		finishAmount = startAmount + addingXp;

		time = 0;

		isAnimating = true;
	}

	private void Update ()
	{
		if(!sliderGameobjects [0].activeSelf)
		{
			return;
		}

		if(isAnimating)
		{
			time += Time.deltaTime;

			// Elapsed time over the total duration. With 1 s and 80 xp, after 0.4 s the sliders
			// sit at start + 32.
			float fraction = time / addingDuration;

			if(fraction >= 1f)
			{
				for(int i = 0; i < xpSliders.Length; i++)
				{
					xpSliders[i].value = finishAmount;
				}
				isAnimating = false;

				OperationsDone++;
			}
			else
			{
				for(int i = 0; i < xpSliders.Length; i++)
				{
					xpSliders[i].value = Mathf.Lerp (startAmount, finishAmount, fraction);
				}

				// Crossing the next nickname's threshold pauses everything: it disables this
				// component and the animator and opens the nickname window. When that window
				// closes, the handler below resets the slider ranges and resumes the fill from the
				// same elapsed time.
				if(xpSliders [0].value >= xpSliders [0].maxValue)
				{
					this.enabled = false;
					myAnimator.enabled = false;

					newNicknamewindow.OnClose += newNicknamewindow_OnClose;
					newNicknamewindow.Activate ();
				}
			}
		}
	}

	private void newNicknamewindow_OnClose ()
	{
		// Unsubscribes first so the handler runs once for each time the window is opened.
		newNicknamewindow.OnClose -= newNicknamewindow_OnClose;

		SetNicknamesTexts ();

		for(int i = 0; i < xpSliders.Length; i++)
		{
			xpSliders[i].minValue = NickNameSettings.Instance.CurrentNickname.points;
			xpSliders[i].maxValue = NickNameSettings.Instance.NextNickname.points;
			xpSliders[i].value = UserManager.Instance.MyUsers.Xp;
		}

		this.enabled = true;
		myAnimator.enabled = true;
	}

	private IEnumerator BringNewQuests ()
	{
		replacementQuestsGameObject.SetActive(true);

		QuestManager.Instance.MakeNewQuests ();

		for(int i = 0; i < slots.Length; i++)
		{
			// Only rows already marked done get a fresh quest and the "new" stamp.
			if(slots[i].IsDone)
			{
				slots [i].HideImage ();
				slots [i].SetQuest (i, true);
			}
		}

		newQuestsText.text = newQuestsString;

		yield return new WaitForSeconds (.75f);

		replacementAnimator.SetTrigger ("fall");

		// PrepareToEnd runs 1 s after the replacement animation's "fall" trigger.
		Invoke ("PrepareToEnd", 1f);
	}

	private void PrepareToEnd ()
	{
		isEnded = true;
		if(nextButtonGameObject != null)
		{
			nextButtonGameObject.SetActive (true);
		}

		// Restores normal speed after any skip speed-ups.
		Time.timeScale = 1f;
	}

	public void SkipNextButton_Click ()
	{
		if(isEnded)
		{
			Time.timeScale = 1f;
			nextButtonGameObject.SetActive (false);
			exitAnimator.SetTrigger ("Out");
			// The XP earned is written to the user only here, when the player leaves through the
			// button.
			UserManager.Instance.MyUsers.Xp = finishAmount;
		}
		else
		{
			clicks++;

			// Scans from the last entry down and uses the first whose click threshold is met, so
			// entries are meant to be ordered by ascending clicks. With {1, 2} and {3, 4}, clicks
			// 1–2 give speed 2, 3 or more give 4, and 0 clicks change nothing.
			for(int i = animationSpeeds.Length - 1; i >= 0; i--)
			{
				if(clicks >= animationSpeeds[i].clicks)
				{
					Time.timeScale = animationSpeeds [i].speed;
					break;
				}
			}
		}
	}
}
