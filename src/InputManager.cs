/*
 * Each frame this casts rays from every camera in InputCamerasArr against UI_Layers, through each
 * touch on phone platforms or through the mouse elsewhere, and raises OnMouseOrTouchEvent once per
 * collider hit with the hit point and a phase mapped to MouseOrTouchType. SetActiveUIGroups
 * replaces the static group list and notifies OnUIGroupChangeEvent, which UiObject uses to switch
 * its collider and subscription on or off. Nothing is dispatched until InputCamerasArr is
 * assigned. A single MouseOrTouchEvent instance is refilled for every dispatch, so a handler that
 * keeps the reference sees it overwritten.
 */
using UnityEngine;

public class MouseOrTouchEvent{
	public MouseOrTouchType type;
	public Vector3 pos;
	public int mouseOrTouchIndex;
}

public class InputManager:MonoBehaviour{
	
	/// <summary>
	/// Starts with General only; UiObject reads this in OnEnable to decide its initial state.
	/// </summary>
	public static UiGroups[] ActiveUI_Groups = new UiGroups[]{UiGroups.General};

	private static InputManager _reference = null;
	private bool _isPhoneDevice;
	private Touch[] _touchesArr;
	private Ray _ray;
	private TouchPhase _touchPhase;
	private RaycastHit[] _hitsInfo;
	/// <summary>
	/// Reused for every dispatched event rather than allocated per hit.
	/// </summary>
	private MouseOrTouchEvent _mouseOrTouchEvent = new MouseOrTouchEvent();
	public static Camera[] InputCamerasArr;
	public LayerMask UI_Layers;
	
	public delegate void MouseOrTouchEventDelegate(Collider collider,MouseOrTouchEvent mouseOrTouchEvent);
	public delegate void UIGroupChangeDelegate(UiGroups[] grpsArr);
	
	public static event UIGroupChangeDelegate OnUIGroupChangeEvent;
	public static event MouseOrTouchEventDelegate OnMouseOrTouchEvent;
		
	public static InputManager Instance{
		get{
			return _reference;
		}
	}
	
	public static void SetActiveUIGroups(UiGroups[] grpsArr){
		ActiveUI_Groups = grpsArr;
		if(OnUIGroupChangeEvent != null)
			OnUIGroupChangeEvent(grpsArr);
	}
		
	private void Awake(){
		// Instance returns null before Awake runs, and a later InputManager replaces the
		// reference.
		_reference = this;
		_isPhoneDevice  = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player;
	}

	private void Update(){
		if(InputCamerasArr != null){
			if(_isPhoneDevice){
				_touchesArr = Input.touches;
				for(int i=0; i < _touchesArr.Length; i++){
					foreach(Camera camera in InputCamerasArr){
						_ray = camera.ScreenPointToRay(_touchesArr[i].position);
						// The ray is rebuilt per camera, so with several cameras one touch can
						// raise events for hits seen by each of them.
						checkTouchHits(Physics.RaycastAll(_ray.origin,_ray.direction,float.PositiveInfinity,UI_Layers),i,camera);
					}
				}
			}else{
				foreach(Camera camera in InputCamerasArr){
					checkMouseHits(camera);
				}
			}		
		}
	}
	
	private void checkTouchHits(RaycastHit[] hitsInfo,int touchIndex,Camera camera){
		if(OnMouseOrTouchEvent != null){
			for(int k=0; k < hitsInfo.Length; k++){					
				// The phase is the same for every hit of this touch; only a phase that matches
				// none of the branches leaves None, and then nothing is raised.
				_touchPhase = _touchesArr[touchIndex].phase;  
				_mouseOrTouchEvent.type = MouseOrTouchType.None;
				
				if(_touchPhase == TouchPhase.Stationary || _touchPhase == TouchPhase.Moved){
					_mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;								
				}else if(_touchPhase == TouchPhase.Began){								
					_mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;					
				}else if(_touchPhase == TouchPhase.Ended || _touchPhase == TouchPhase.Canceled){					
					_mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
				}
				
				if(_mouseOrTouchEvent.type != MouseOrTouchType.None){
					_mouseOrTouchEvent.pos = hitsInfo[k].point;
					_mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;
					OnMouseOrTouchEvent(hitsInfo[k].collider,_mouseOrTouchEvent);	
				}				
			}
		}
	}
	
	private void checkMouseHits(Camera camera){
		if(OnMouseOrTouchEvent != null){
			_mouseOrTouchEvent.type = MouseOrTouchType.None;

			// Down is tested before held, so the press frame reports TouchOrMouseDown; with no
			// button activity the type stays None and no raycast is done.
			if(Input.GetKeyDown(KeyCode.Mouse0)){
				_mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
			}else if(Input.GetKey(KeyCode.Mouse0)){
				_mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;								
			}else if(Input.GetKeyUp(KeyCode.Mouse0)){
				_mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
			}
			
			if(_mouseOrTouchEvent.type != MouseOrTouchType.None){	
			
				_ray = camera.ScreenPointToRay(Input.mousePosition);
				
				_hitsInfo = Physics.RaycastAll(_ray.origin,_ray.direction,float.PositiveInfinity,UI_Layers);
				// The mouse always reports index 0.
				_mouseOrTouchEvent.mouseOrTouchIndex = 0;
				for(int k=0; k < _hitsInfo.Length; k++){
					_mouseOrTouchEvent.pos = _hitsInfo[k].point;					
					OnMouseOrTouchEvent(_hitsInfo[k].collider,_mouseOrTouchEvent);				
				}
			}
		}
	}
	
	/// <summary>
	/// Disabling the component stops Update, so no input events are raised.
	/// </summary>
	public void SetActive(bool state){
		enabled = state;
	}
}
