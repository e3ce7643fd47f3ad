/*
 * Paged horizontal scroller. Init lays sections SpaceDistance apart under a generated parent
 * transform. Press, hold and release events from the UiObject on this object drag that parent
 * along x, clamped to the range from _minPos to 0, and on release pick a page position that Update
 * eases toward at ScrollSpeed. A release on a section reaches OnSectionDetouchOrMouseUp through
 * SectionObj and calls the abstract OnSectionSelect only while selection is still allowed: the
 * drag stayed within MaxMoveToSelect and _maxDelayToSelect has not elapsed since the press.
 */
using UnityEngine;
using System.Collections;

public class SectionObj:MonoBehaviour{
	
	private SectionScroller _mySectionScroller;
	private int _id;
	
	public virtual void Start(){
		// Needs a UiObject on the same GameObject, and Init must have run before a release arrives
		// so the scroller and id are set.
		GetComponent<UiObject>().OnDetouchOrMouseUpEvent += new UiObject.onDetouchOrMouseUp(_ui_object_OnDetouchOrMouseUpEvent);
	}
	
	public void Init(int id,SectionScroller scroller){
		_id = id;
		_mySectionScroller = scroller;
	}
	
	private void _ui_object_OnDetouchOrMouseUpEvent (Vector3 pos, int index){
		_mySectionScroller.OnSectionDetouchOrMouseUp(_id);
	}
}

public abstract class SectionScroller:MonoBehaviour{
	
	/// <summary>
	/// The space distance.
	/// </summary>
	public float SpaceDistance = 500;
	
	/// <summary>
	/// The max drag movement to select section.
	/// </summary>
	public float MaxMoveToSelect = 15;
	public float MinMoveToScroll = 30;
	public float ScrollSpeed = 900;
	
	private bool _touchedBefore;
	private bool _canSectionSelected = true;
	private bool _moving;
	private float _deltaPos;
	private float _deltaMove;
	private float _startPos;
	private float _minPos;
	private float _destPos;
	/// <summary>
	/// Seconds after a press during which a release can still select a section.
	/// </summary>
	private float _maxDelayToSelect = 0.2f;
	private Transform _parentTr;
	private SectionObj[] _sectionsArr;
	
	public abstract void OnSectionSelect(int id);
	
	public virtual void Awake(){
		// Created in Awake so it already exists when Init reparents the sections.
		_parentTr = new GameObject("ParentObj").transform;
		_parentTr.parent = transform;
		_parentTr.localPosition = Vector3.zero;
	}
	
	public virtual void Start(){
		GetComponent<UiObject>().OnTouchOrMouseEvent += new UiObject.onTouchOrMouse(SectionScroller_OnTouchOrMouseEvent);
	}

	private void SectionScroller_OnTouchOrMouseEvent (MouseOrTouchEvent mouseOrTouchEvent){
		switch(mouseOrTouchEvent.type){
			case MouseOrTouchType.None:break;
			case MouseOrTouchType.TouchOrMouseDown:
				if(!_touchedBefore){
					_moving = false;
					_canSectionSelected = _touchedBefore = true;
					_startPos = _parentTr.localPosition.x;
					// Keeps the grab offset so the content moves with the pointer instead of
					// jumping to it.
					_deltaPos = mouseOrTouchEvent.pos.x - _parentTr.localPosition.x;
					StartCoroutine(iDeactiveSelecting());
				}
			break;
			case MouseOrTouchType.TouchingOrHold:
				if(_touchedBefore){
					// Clamp example: 3 sections at SpaceDistance 500 give a range of -1000 to 0.
					_parentTr.localPosition = new Vector3(Mathf.Min(Mathf.Max( _minPos,mouseOrTouchEvent.pos.x - _deltaPos),0),0,0);
					if(_canSectionSelected){
						if(Mathf.Abs(_startPos - _parentTr.localPosition.x) > MaxMoveToSelect){
							_canSectionSelected = false;
						}
					}
				}
			break;
			case MouseOrTouchType.DetouchOrMouseUp:
			// A cancel snaps the same way as a release.
			case MouseOrTouchType.Cancel:
				if(Mathf.Abs(_startPos - _parentTr.localPosition.x) > MinMoveToScroll){
					// Drag of more than MinMoveToScroll goes to the next page in the drag
					// direction: start 0, release at -620 gives (int)(-1.24) = -1, minus 1 for
					// moving left, so -1000; from -1000 to -700 gives (int)(-1.4) = -1, minus 0,
					// so -500.
					_destPos = Mathf.Max(_minPos,( (int)(_parentTr.localPosition.x / SpaceDistance) - (_startPos > _parentTr.localPosition.x ? 1:0) ) * SpaceDistance );
				}else{
					// A short drag snaps back to the nearest page: -20 rounds to 0.
					_destPos = Mathf.RoundToInt(_parentTr.localPosition.x / SpaceDistance) * SpaceDistance;
				}
				_moving = true;
				_touchedBefore = false;
				break;
		}
	}
	
	public virtual void Update(){
		if(_moving){
			// Steps ScrollSpeed * deltaTime toward _destPos, clamps at it and stops; when already
			// equal, the else branch snaps and stops.
			if(_destPos < _parentTr.localPosition.x){
				float num = _parentTr.localPosition.x - ScrollSpeed * Time.deltaTime;
				if(num < _destPos){
					num = _destPos;
					_moving = false;
				}
				_parentTr.localPosition = new Vector3(num,0,0);
			}else{
				float num = _parentTr.localPosition.x + ScrollSpeed * Time.deltaTime;
				if(num > _destPos){
					num = _destPos;
					_moving = false;
				}
				_parentTr.localPosition = new Vector3(num,0,0);
			}
		}
	}
	
	private IEnumerator iDeactiveSelecting(){
		yield return new WaitForSeconds(_maxDelayToSelect);	
		_canSectionSelected = false;
	}
	
	public void Init(SectionObj[] sectionsArr){
		_sectionsArr = sectionsArr;
		// Rightmost scroll limit, e.g. 5 sections at 500 give -2000.
		_minPos = -( _sectionsArr.Length - 1) * SpaceDistance;		
		for(int i = 0 ; i < _sectionsArr.Length ; i++){
			_sectionsArr[i].Init(i,this);
			_sectionsArr[i].transform.parent = _parentTr;
			_sectionsArr[i].transform.localPosition = new Vector3(i * SpaceDistance,0,0);
		}
	}
	
	public void OnSectionDetouchOrMouseUp(int id){
		if(_canSectionSelected){
			OnSectionSelect(id);	
		}
	}
}
