/*
 * Enables every area trigger at start. Each time the character controller reports a new x
 * position, it enables the button of every trigger whose range contains that x and disables the
 * buttons of the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nim_TriggerManager : MonoBehaviour 
{
    public Nim_AreaTrigger[] Triggers;
    public Nim_CharacterController Controller;

    void Start()
    {
        Controller.OnChangeXPosition += Controller_OnChangeXPosition;

        for (int i = 0; i < Triggers.Length; i++)
        {
            Triggers[i].SetActive(true);
        }
    }

    void Controller_OnChangeXPosition(float currentValue)
    {
        List<Nim_AreaTrigger> AvaTriggers = new List<Nim_AreaTrigger>();

        for (int i = 0; i < Triggers.Length; i++)
        {
            // GetRight is passed as the lower bound and GetLeft as the upper bound, so a trigger
            // matches only when right <= x <= left, with both ends included.
            if(IsIn(currentValue , Triggers[i].GetRight() , Triggers[i].GetLeft()))
            {
                AvaTriggers.Add(Triggers[i]);
                Triggers[i].SetButtonActivity(true);
            }
            else
            {
                Triggers[i].SetButtonActivity(false);
            }
        }
    }

    bool IsIn(float value , float min , float max)
    {
        if (value >= min && value <= max)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
