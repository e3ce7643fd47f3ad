/*
 * Shows an information popup for an EOIType, using the EOI entries set in the inspector. Active
 * fills the avatar, title and description, hides OK and pauses the game with timeScale 0. Update
 * counts unscaled time so the three-second wait still runs while paused, then reveals OK.
 * OnOkClick restores timeScale 1 and closes the popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShowInformationThings : MonoBehaviour
{


    public EOInformationClass[] EOI;

    public GameObject MyGameObject;
    public Image AvatarImage;
    public Text TitleText, DescText;
    public GameObject OkButton;

    /// <summary>
    /// Linear search that returns the first entry whose Type matches, or null when none does.
    /// </summary>
    public EOInformationClass GetEOI(EOIType eoi)
    { 
        Debug.Log("asdasdasd");
        int e = -1;
        for (int i = 0; i < EOI.Length; i++)
        {
            Debug.Log(EOI[i].Type);
            if (EOI[i].Type == eoi) {
                Debug.Log(EOI[i].Type);
                e = i;
                break;
            }
        }
        if (e != -1)
            return EOI[e];
        return null;
    }

	/// <summary>
	/// Keeps each entry's hidden Name equal to its Type text whenever values change in the editor.
	/// </summary>
	void OnValidate()
	{
		for (int i = 0; i < EOI.Length; i++) {
			EOI[i].Name=EOI[i].Type.ToString();
				}
	}

    [System.Serializable]
    public class EOInformationClass
    {
        [HideInInspector]
        public string Name;
		public string Title;
        public EOIType Type;


        /// <summary>
        /// Saved under the key EOI- plus the type name, as 1 or 0; a value never saved reads as
        /// false.
        /// </summary>
        public bool Used
        {
            set { PlayerData.SetInt("EOI-"+ Type.ToString(), value ? 1 : 0); }
            get { return PlayerData.GetInt("EOI-" + Type.ToString(), 0) ==1; }
        }

        public Sprite MySprite;
        [Multiline]
        public string Descripton;
    }

    public enum EOIType
    {
        Police,
        Ambulance,
        JumpRoad,
        Beggar
    }

    public void Active(EOIType t)
    {
        int e = -1;
        for (int i = 0; i < EOI.Length; i++) {
            if (EOI[i].Type == t)
            {
                e = i;
                break;
            }
        }
        if(e != -1)
        {
            AvatarImage.sprite = EOI[e].MySprite;
            TitleText.text = EOI[e].Title;
            DescText.text = EOI[e].Descripton;
            OkButton.SetActive(false);
            startShowTime = 0;
            MyGameObject.SetActive(true);
            Time.timeScale = 0;
        }
    }

    float startShowTime = 0;
    void Update()
    {
        if (startShowTime > 3)
        {
            OkButton.SetActive(true);
        }
        else
        {
            startShowTime += Time.unscaledDeltaTime;
        }
    }

    public void OnOkClick()
    {
        Time.timeScale = 1;
        MyGameObject.SetActive(false);
    }
}
