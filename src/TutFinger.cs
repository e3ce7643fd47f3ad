/*
 * Hint finger of the flat-tyre minigame. In TwoPos it slides on the canvas from the screen point
 * of one object to that of another, again and again, until Dective hides it.
 */
using UnityEngine;

public class TutFinger : MonoBehaviour
{
	public enum State
	{
		TwoPos
	}

	public State CurrentState;
	public GameObject MyGameObject;
	public RectTransform MyRect;
	public float MoveTime = 1;

	Transform _from;
	Transform _to;
	float _t;
	bool _active;

	void Awake()
	{
		if (!_active)
			MyGameObject.SetActive(false);
	}

	public void Active(State state, Transform from, Transform to)
	{
		CurrentState = state;
		_from = from;
		_to = to;
		_t = 0;
		_active = true;
		MyGameObject.SetActive(true);
	}

	public void Dective()
	{
		_active = false;
		MyGameObject.SetActive(false);
	}

	void Update()
	{
		if (!_active)
			return;
		switch (CurrentState)
		{
			case State.TwoPos:
				_t += Time.deltaTime / MoveTime;
				if (_t > 1)
					_t = 0;
				MyRect.anchoredPosition = Vector2.Lerp(FlatTire.Instance.WorldToCanvasCentered(_from), FlatTire.Instance.WorldToCanvasCentered(_to), _t);
				break;
		}
	}
}
