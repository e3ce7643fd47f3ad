/*
 * Wraps a ChooneNumbersSystem: Init forwards the range and start value to it, and OnButtonClick
 * raises OnOkClick with its current number when there are subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChooneSystem : MonoBehaviour {

    public ChooneNumbersSystem MyNumberSystem;

    public Animator MyAnimator;

    public GameObject MyGameObject;

    public event Action<int> OnOkClick;

    public void OnButtonClick()
    {
        if (OnOkClick != null)
            OnOkClick(MyNumberSystem.MyNumber);
    }

    public void Init(int min ,int max ,int defult)
    {
        MyNumberSystem.Init(min, max, defult);
    }
}
