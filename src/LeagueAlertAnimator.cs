/*
 * Relays animation events from the alert's animator to the LeagueAlert methods that advance its
 * sequence.
 */
using UnityEngine;

public class LeagueAlertAnimator : MonoBehaviour
{
    public LeagueAlert Parent;

	public void OnChangeNumber () {
        Parent.ShowNumber();
	}

    public void OnFadeIn() {
        Parent.EndFadeIn();
    }

    public void OnFadeOut()
    {
        Parent.OnEnd();
    }
}
