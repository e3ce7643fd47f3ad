/*
 * Turns InputManager's global hit stream into per-object events. While MyUI_Group is in the active
 * groups, the collider is on and the object listens for hits; hits on its own collider are
 * re-raised as a typed event plus OnTouchOrMouseEvent. A one-frame check raises Cancel when a down
 * or hold is not followed by another hit.
 */
using UnityEngine;
using System.Collections;

public class UiObject:MonoBehaviour{
	
	public delegate void onTouchOrMouseDown(Vector3 pos,int index);
	public delegate void onTouchOrMouse(MouseOrTouchEvent mouseOrTouchEvent);
	public delegate void onDetouchOrMouseUp(Vector3 pos,int index);
	public delegate void onTouchingOrHold(Vector3 pos,int index);
	public delegate void onCancel(Vector3 pos,int index);
	
	public UiGroups MyUI_Group;
	
	public event onTouchOrMouse OnTouchOrMouseEvent;
	public event onTouchOrMouseDown OnTouchOrMouseDownEvent;
	public event onDetouchOrMouseUp OnDetouchOrMouseUpEvent;
	public event onTouchingOrHold OnTouchingOrHoldEvent;
	public event onCancel OnCancelEvent;
	
	private Collider _collider;
	private bool _cancel;
	private GameObject _gameObject;
	private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();
	
	private void Awake(){
		_gameObject = gameObject;
		_collider = GetComponent<Collider>();
		// Stays off until OnEnable checks the active groups, so raycasts cannot hit it earlier.
		_collider.enabled = false;
	}
	
	private void OnEnable(){
		InputManager.OnUIGroupChangeEvent += onUIGroupChangeEvent;
		onUIGroupChangeEvent(InputManager.ActiveUI_Groups);
	}
	
	private void OnDisable(){
		InputManager.OnUIGroupChangeEvent -= onUIGroupChangeEvent;
		InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent;
		_collider.enabled = false;
	}

	private void onUIGroupChangeEvent(UiGroups[] grpArr){
		_collider.enabled = false;
		// Unsubscribing first keeps repeated group changes from stacking subscriptions for a
		// single group match.
		InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent;
		foreach(UiGroups grp in grpArr){
			if(grp == MyUI_Group){
				_collider.enabled = true;
				InputManager.OnMouseOrTouchEvent += onMouseOrTouchEvent;
			}
		}
	}
	
	private void onMouseOrTouchEvent(Collider collider,MouseOrTouchEvent mouseOrTouchEvent){
		if(collider == _collider){
			switch(mouseOrTouchEvent.type){
				case MouseOrTouchType.TouchOrMouseDown:
					if(OnTouchOrMouseDownEvent != null)
						OnTouchOrMouseDownEvent(mouseOrTouchEvent.pos,mouseOrTouchEvent.mouseOrTouchIndex);
					break;
				case MouseOrTouchType.DetouchOrMouseUp:
					if(OnDetouchOrMouseUpEvent != null)
						OnDetouchOrMouseUpEvent(mouseOrTouchEvent.pos,mouseOrTouchEvent.mouseOrTouchIndex);
					break;
				case MouseOrTouchType.TouchingOrHold:
					if(OnTouchingOrHoldEvent != null)
						OnTouchingOrHoldEvent(mouseOrTouchEvent.pos,mouseOrTouchEvent.mouseOrTouchIndex);
					break;
			}
			
			if(OnTouchOrMouseEvent != null)
				OnTouchOrMouseEvent(mouseOrTouchEvent);	
				
			// Each hit flips _cancel and the coroutine flips it back one frame later; a hit in the
			// next frame flips it before the pending check, so only a hit with no follow-up leaves
			// it true when checked.
			_cancel = !_cancel;
			
			_cancelEvent.type = mouseOrTouchEvent.type;
			_cancelEvent.pos = mouseOrTouchEvent.pos;
			_cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;

			// StartCoroutine cannot run on an inactive object, so no cancel check happens then.
			if(_gameObject.activeInHierarchy)
			StartCoroutine(checkCancel());
		}
	}
	
	IEnumerator checkCancel(){
		yield return null;
		if(_cancel){
			// Only an interrupted press or hold becomes Cancel; a release needs none.
			if(_cancelEvent.type == MouseOrTouchType.TouchOrMouseDown || _cancelEvent.type == MouseOrTouchType.TouchingOrHold){
				_cancelEvent.type = MouseOrTouchType.Cancel;
				if(OnCancelEvent != null)
					OnCancelEvent(_cancelEvent.pos,_cancelEvent.mouseOrTouchIndex);
				if(OnTouchOrMouseEvent != null)
					OnTouchOrMouseEvent(_cancelEvent);		
			}
		}
		// Restores the flip made by the hit that started this check, whether or not Cancel was
		// raised.
		_cancel = !_cancel;
	}
}
