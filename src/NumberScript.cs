/*
 * A stepper widget whose up and down buttons raise OnAddValue with +AddValue or -AddValue. It does
 * not store the number. The owner applies the change and calls DeactiveMode to show the new value
 * and set which buttons respond.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NumberScript : MonoBehaviour {

    public RectTransform MyRect;
    public Button UpButton;
    public Button DownButton;
    public Text NumberText;

    public int AddValue;

    public event Action<int> OnAddValue;


    /// <summary>
    /// Each state is named after the button it disables.
    /// </summary>
    public enum ActiveState
    {
        Active,
        DownDeactive,
        UpDeactive,
        BothDeactive
    }

    /// <summary>
    /// Example: DeactiveMode(10, ActiveState.UpDeactive) shows "10", disables Up and enables Down.
    /// </summary>
    public void DeactiveMode(int v, ActiveState a)
    {
        switch (a)
        {
            case ActiveState.Active:
                UpButton.interactable = true;
                DownButton.interactable = true;
                break;
            case ActiveState.DownDeactive:
                UpButton.interactable = true;
                DownButton.interactable = false;
                break;
            case ActiveState.UpDeactive:
                UpButton.interactable = false;
                DownButton.interactable = true;
                break;
            case ActiveState.BothDeactive:
                UpButton.interactable = false;
                DownButton.interactable = false;
                break;
            default:
                break;
        }
        NumberText.text = v.ToString();
    }


    public void OnUpButtonClick()
    {
        if (OnAddValue != null)
        {
            OnAddValue(AddValue);
        }
    }

    public void OnDownButtonClick()
    {
        if (OnAddValue != null)
        {
            OnAddValue(-AddValue);
        }
    }
}
