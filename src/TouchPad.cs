/*
 * Turns EventSystem drag callbacks into OnTouch events, mapping begin, drag and end to Began,
 * Moved and Ended with the pointer id and screen position; the Vector2 position is widened with z
 * = 0.
 */
using UnityEngine;

public class TouchPad:MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, 
	UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler{	
	
	public delegate void TouchDelegate(int id, Vector3 pos,TouchPhase phase);
	
	public event TouchDelegate OnTouch;
	
	public void OnBeginDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		if(OnTouch != null)
			OnTouch.Invoke(eventData.pointerId, eventData.position,TouchPhase.Began);
	}
	
	public void OnDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		if(OnTouch != null)
			OnTouch.Invoke(eventData.pointerId, eventData.position,TouchPhase.Moved);
	}
	
	public void OnEndDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		if(OnTouch != null)
			OnTouch.Invoke(eventData.pointerId, eventData.position,TouchPhase.Ended);
	}
}
