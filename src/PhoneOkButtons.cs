/*
 * Handles a phone confirm button: it optionally opens the parent's signature object, hides the
 * phone, then hides this button's object.
 */
using UnityEngine;

public class PhoneOkButtons : MonoBehaviour 
{
		public GameObject		MyGameObject;
		public bool				Signature;
		public PhoneTelegramPanel	MyParent;
		public void OnClikcMe()
		{
			
				// With Signature set, the signature object is shown and HidePhone gets false;
				// otherwise it gets true.
				if (Signature) 
				{
					MyParent.MySignature.MyGameObject.SetActive(true);
					MyParent.HidePhone(false);
				}
				else
				{
					MyParent.HidePhone(true);
				}
				MyGameObject.SetActive(false);
		}
}
