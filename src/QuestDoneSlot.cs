/*
 * One quest row. SetQuest writes the wrapped description from QuestManager, shows an optional
 * "new" stamp and clears the done flag. ShowImage marks the row done and shows its check image.
 * HideImage only hides the image and keeps the flag, and ClearQuest hides the image and blanks the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestDoneSlot : MonoBehaviour 
{
	public Text myText;

	public Image myImage;

	public int lineLength;

	public GameObject newStampGameObject;

	private bool isDone;

	public bool IsDone
	{
		get{ return isDone;}
	}

	public void SetQuest (int questIndex, bool showNewStamp = false)
	{
		isDone = false;
		// lineLength is the wrap width handed to MathHelper.BreakIntoLines.
		myText.text =  MathHelper.BreakIntoLines (QuestManager.Instance[questIndex].GetDescriptionText (), lineLength);
		newStampGameObject.SetActive (showNewStamp);
	}

	public void HideImage ()
	{
		myImage.enabled = false;
	}

	public void ShowImage ()
	{
		isDone = true;
		myImage.enabled = true;
	}

	public void ClearQuest ()
	{
		HideImage ();
		myText.text = string.Empty;
	}
}
