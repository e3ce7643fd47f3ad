/*
 * Show writes the text fields and switches the button objects before it activates the window,
 * Start hides the window after loading, and the button handlers raise one static event that all
 * instances share, so every subscriber hears a press from any dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubDialogWindow : MonoBehaviour {

	public Text MessageLine1Top;
	public Text MessageLine1Center;
	public Text MessageLine2;
	public GameObject CenterPositiveButtonObj;
	public GameObject SidePositiveButtonObj;
	public GameObject SideNegativeButtonObj;
	private GameObject _gameObject;

	public delegate void SubDialogButtonClickedEvent(bool positive);

	public static event SubDialogButtonClickedEvent OnSubDialogButtonClickedEvent;

	void Awake()
	{
		_gameObject = gameObject;
	}

	void Start()
	{
		_gameObject.SetActive(false);
	}

	public void Show(string messageLine1, string messageLine2, bool twoButton = false)
	{
		// With no second line, the first line moves to the centered field and the other two fields
		// are blanked, so text from an earlier call never stays on screen.
		if (string.IsNullOrEmpty (messageLine2)) {
			MessageLine1Top.text = MessageLine2.text = string.Empty;
			MessageLine1Center.text = messageLine1;
		} else {
			MessageLine1Top.text = messageLine1;
			MessageLine1Center.text = string.Empty;
			MessageLine2.text = messageLine2;
		}

		// Only one layout is ever active: the centered button alone, or the side pair.
		CenterPositiveButtonObj.SetActive (!twoButton);
		SidePositiveButtonObj.SetActive (twoButton);
		SideNegativeButtonObj.SetActive (twoButton);
		_gameObject.SetActive(true);
	}

	public void Hide()
	{
		_gameObject.SetActive(false);
	}

	public void OnPositiveButtonClick()
	{
		// With no subscribers, the press is ignored.
		if (OnSubDialogButtonClickedEvent != null) {
			OnSubDialogButtonClickedEvent (true);
		}
	}

	public void OnNegetiveButtonClick()
	{
		if (OnSubDialogButtonClickedEvent != null) {
			OnSubDialogButtonClickedEvent (false);
		}
	}
}
