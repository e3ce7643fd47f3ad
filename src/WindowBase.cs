/*
 * Base for UI windows. Activate and Deactivate call a hook before and after toggling myGameObject.
 * The after-hooks raise OnActivate and OnClose, so overrides must call base or those events are
 * lost.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour 
{
	public GameObject myGameObject;

	public RectTransform myTransform;

	public event System.Action OnClose;

	public event System.Action OnActivate;

	public void Activate ()
	{
		// Activating runs while the object is still inactive, so subclasses can prepare content
		// before it appears.
		Activating ();
		myGameObject.SetActive (true);
		Activated ();
	}

	public void Deactivate()
	{
		Deactivating ();
		myGameObject.SetActive (false);
		Deactivated ();
	}

	protected virtual void Activating ()
	{
	}

	protected virtual void Activated ()
	{
		if(OnActivate != null)
		{
			OnActivate ();
		}
	}

	protected virtual void Deactivating ()
	{
	}

	protected virtual void Deactivated ()
	{
		if(OnClose != null)
		{
			OnClose ();
		}
	}

	public virtual void CloseButton_Click ()
	{
		Deactivate ();
	}
}
