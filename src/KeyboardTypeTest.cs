/*
 * Typing test for right-to-left text. On key release it appends fixed Arabic letters or a space to
 * MyString, and each frame it writes the RTL-shaped string, with Arabic-Indic digits, to a UI
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLService;
public class KeyboardTypeTest : MonoBehaviour 
{
	public Text MyTextUI;

	public string MyString;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// The text is shaped before this frame's keys are read, so a newly typed letter appears
		// one frame later.
		MyTextUI.text = RTL.GetText (MyString,RTL.NumberFormat.ArabicIndic,false);
		if(Input.GetKeyUp(KeyCode.Space))
		{
			MyString = MyString + ' ';
		}

		if(Input.GetKeyUp(KeyCode.U))
		{
			MyString = MyString + 'ع';
		}

		if(Input.GetKeyUp(KeyCode.V))
		{
			MyString = MyString + 'ر';
		}

		if(Input.GetKeyUp(KeyCode.T))
		{
			MyString = MyString + 'ف';
		}

		if(Input.GetKeyUp(KeyCode.H))
		{
			MyString = MyString + 'ا';
		}

		if(Input.GetKeyUp(KeyCode.K))
		{
			MyString = MyString + 'ن';
		}
	}
}
