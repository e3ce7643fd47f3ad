/*
 * Fades a set of materials between LightColor and ShadowColor whenever SetState changes the state.
 * Each fade takes about 0.2 seconds. The static reference is set in Awake, and disabling the
 * component puts LightColor back on the materials.
 */
using UnityEngine;

public class DynamicShadowSystem : MonoBehaviour {

	static DynamicShadowSystem _refrence = null;

	public static DynamicShadowSystem Instance {
		get {
			return _refrence;
		}
	}
	void Awake(){
		_refrence = this;
	}
	void OnDisable(){
		Destroy (_refrence);
		SetColor (LightColor);
	}

	public enum ShadowState
	{
		Light,Shadow
	}
	public Color LightColor, ShadowColor;
	public Material[] Materials;

	DynamicShadowSystem.ShadowState _currentShadow;
	void Start(){
		// The field already defaults to Light, the enum's first value, so this assignment starts
		// no fade.
		CurrentShadowState = DynamicShadowSystem.ShadowState.Light;
	}
	void OnEnable () {
	}

	DynamicShadowSystem.ShadowState CurrentShadowState {
		get {
			return _currentShadow; 
		}
		set {
			// Each fade starts from the current colour of Materials[0], so switching mid-fade
			// continues from where it is. At least one material is required.
			if (value != _currentShadow) {
				_currentShadow = value;
				switch (_currentShadow) {
				case DynamicShadowSystem.ShadowState.Light:
					t = 0;
					_changingColor = true;
					_catchColor = Materials [0].color;
					_targetColor = LightColor;
					break;
				case DynamicShadowSystem.ShadowState.Shadow:
					t = 0;
					_changingColor = true;
					_catchColor = Materials [0].color;
					_targetColor = ShadowColor;
					break;
				}
			}
		}
	}

	bool _changingColor = false;

	float t=0;

	Color _catchColor,_targetColor;

	public void SetColor (Color color)
	{
		for (int i = 0; i < Materials.Length; i++) {
			Materials [i].color = color;
		}
	}

	void Update () {
		if (_changingColor) {
			t += Time.deltaTime;
			// t times 5 reaches 1 at t = 0.2 seconds. Lerp clamps at that point and returns the
			// target, which ends the fade.
			Color color=Color.Lerp (_catchColor, _targetColor,t*5);
			SetColor (color);
			if(color==_targetColor)
				_changingColor = false;
		}
	}

	public void SetState (DynamicShadowSystem.ShadowState s)
	{
		CurrentShadowState = s;
	}
}
