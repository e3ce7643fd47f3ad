/*
 * Callbacks that advance Signature when its animations end. The start animation's end triggers
 * Signature, and later ends switch the parent's state and show the matching hint. The finish end
 * calls End. Start hides both hints.
 */
using UnityEngine;

using VacuumShaders.CurvedWorld;
public class SignatureAnimatorContrller: MonoBehaviour
{

		public Signature MyParent;

		void Start()
		{

			MyParent.SignatureHint.SetActive(false);
			MyParent.FingerHint.SetActive(false);
		}


    public void EndSignatureAnimation()
    {
        MyParent.GoToState(Signature.SignatureState.Signature);
				MyParent.SignatureHint.SetActive(true);
    }

    public void EndFingerAnimation()
    {
        MyParent.GoToState(Signature.SignatureState.Finger);
				MyParent.FingerHint.SetActive(true);
    }

    public void EndStartAnimation()
    {
        MyParent.MyAnimator.SetTrigger("Signature");
    }


    public void EndFinishAnimation()
    {
        MyParent.End();
    }

}
