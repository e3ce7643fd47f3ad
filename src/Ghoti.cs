/*
 * Ghoti tracks one touch on its UI object and plays a "Shake" animation on short taps. It holds a
 * list of FlatTureNut objects, which are hidden as they are added. When four nuts are held, it
 * tells FlatTire that opening the nuts has ended. ChangeLoc slides the object between Position and
 * OutPosition over about a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghoti : MonoBehaviour {

	public enum LocState
	{
		Inpos,Out
	}

	public LocState CurrentState = LocState.Out;
	public Transform MyTransform;
	public Transform Position;
	public Transform OutPosition;
	public List<FlatTureNut> MyNuts;
	public Transform HeadTransform;
	public UiObject ui;
	public Animator MyAnimator;
	/// <summary>
	/// Only the touch whose index started the press is timed. Other touches are ignored.
	/// </summary>
	private float timeTouching;
	private bool _lerping;
	private float _t;
	private int _index = -1;
	void Start()
	{
		ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
		ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
		ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
		ui.OnCancelEvent += ui_OnCancelEvent;
	}
	void ui_OnTouchOrMouseDownEvent (Vector3 pos, int index)
	{
		_index = index;
		timeTouching = 0;
	}

	void ui_OnTouchingOrHoldEvent (Vector3 pos, int index)
	{
		if(_index != index)
			return;
		timeTouching += Time.deltaTime;
	}
	
	void ui_OnDetouchOrMouseUpEvent (Vector3 pos, int index)
	{
		OnCancel(pos,index);
	}
	void ui_OnCancelEvent (Vector3 pos, int index)
	{

	}
	void OnCancel(Vector3 pos, int index)
	{
		if(_index != index)
			return;
		// A release under half a second counts as a tap and shakes.
		if(timeTouching < 0.5f)
		{
			MyAnimator.SetTrigger("Shake");
		}
	}
	public void AddNut(FlatTureNut nut)
	{
		MyNuts.Add(nut);
		// Hides the nut that was just appended. GetNut treats a hidden nut as available.
		MyNuts[MyNuts.Count - 1].MyGameObject.SetActive(false);
	}
	/// <summary>
	/// Returns the first nut whose object is inactive, or null if every nut is active or the list
	/// is empty.
	/// </summary>
	public FlatTureNut GetNut()
	{
		for (int i = 0; i < MyNuts.Count; i++) {
			if(!MyNuts[i].MyGameObject.activeSelf)
				return MyNuts[i];
		}
		return null;
	}

	public void ChangeLoc(LocState s)
	{
		switch (s) 
		{
		case LocState.Inpos:
			CurrentState = s;
			break;
		case LocState.Out:
			CurrentState = s;
			break;
		default:
			break;
		}
		_t = 0;
		_lerping = true;
	}

	bool _nutsOpened;
	void Update()
	{
		// Fires at most once for the component's lifetime, because the flag is never reset.
		if(MyNuts.Count == 4 && !_nutsOpened)
		{
			_nutsOpened = true;
			FlatTire.Instance.EndOpeningNuts();
		}
		if (_lerping) 
		{
			// Lerp clamps at 1, so after about one second the position reaches the target exactly
			// and the slide stops.
			_t +=  Time.deltaTime;
			if(CurrentState == LocState.Out)
			{
				MyTransform.position = Vector3.Lerp(Position.position,OutPosition.position,_t);
				if(MyTransform.position == OutPosition.position)
				{
					_lerping = false;
					_t= 0;
				}
			}
			else
			{
				MyTransform.position = Vector3.Lerp(OutPosition.position,Position.position,_t);
				if(MyTransform.position == Position.position)
				{
					_lerping = false;
					_t= 0;
				}
			}
		}
	}
}
