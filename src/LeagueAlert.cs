/*
 * Queues league number changes and plays them one at a time as an animated alert. Show adds an
 * entry and starts playback only when the alert is idle, showing the entry's title and start
 * number while the panel fades in. Animation events relayed by LeagueAlertAnimator drive the rest:
 * EndFadeIn triggers the number animation, and ShowNumber plays a sound, swaps in the end number,
 * drops the entry and waits WaitTime seconds before the next entry or the fade out. OnEnd returns
 * to Off and restarts if entries arrived meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueAlert : MonoBehaviour
{
    [System.Serializable]
    public class data {
        public LeagueRewards.LeagueMatch match;
        public int startNumber;
        public int endNumber;
    }

    public enum State {
        Off,
        FadeIn,
        ShowingNumber,
        FadeOut
    }

    public GameObject MyGameObject;
    public Transform MyTransform;
    public int WaitTime;
    public Animator MyAnimator;
    public Text NumberText;
    public Text TitleText;
    public AudioSource DingAudio;
    public State CurrentState;

    data da;
    List<data > MyList;

	// Use this for initialization
	void Start () {
        MyList = new List<data>();
        CurrentState = State.Off;

	}

    /// <summary>
    /// shows this data
    /// </summary>
    public void Show(data d) {
        Debug.Log(d);
        da = d;
        MyList.Add(d);
        // While an alert is playing, the new entry just waits in the list until
        // WaitForAnotherNumber or OnEnd reaches it.
        if(CurrentState == State.Off)
        {
            Active();
        }
    }

    void Active() {
        if (MyList.Count > 0)
        {
            // With no animator, the state stays Off and the entry stays queued, so the next Show
            // tries again.
            if (MyAnimator == null)
            {
                return;
            }
            NumberText.text = MyList[0].startNumber.ToString();
            TitleText.text = MyList[0].match.AlertTitle;
            Debug.Log(MyAnimator);
            MyAnimator.SetBool("Show", true);
            CurrentState = State.FadeIn;
        }
    }

    public void EndFadeIn() {
        CurrentState = State.ShowingNumber;
        MyAnimator.SetTrigger("ShowNumber");
    }

    public void ShowNumber() {
        DingAudio.Play();
        NumberText.text = MyList[0].endNumber.ToString();
        MyList.Remove(MyList[0]);
        StartCoroutine(WaitForAnotherNumber(WaitTime));
    }

    IEnumerator WaitForAnotherNumber(float s)
    {
        yield return new WaitForSeconds(s);
        if(MyList.Count > 0)
        {
            NumberText.text = MyList[0].startNumber.ToString();
            TitleText.text = MyList[0].match.AlertTitle;
            CurrentState = State.ShowingNumber;
            MyAnimator.SetTrigger("ShowNumber");
        }
        else {
            MyAnimator.SetBool("Show", false);
            CurrentState = State.FadeOut;
        }
    }

    public void OnEnd() {
        CurrentState = State.Off;
        if (MyList.Count > 0) {
            Active();
        }
    }
}
