/*
 * Turns the two hands of an analog clock every frame from GameTimeManager's hour of the day.
 */
using UnityEngine;

public class GameTimeClock : MonoBehaviour
{
	public GameObject MyGameObject;
	public RectTransform HoutHand;
	public RectTransform MinuteHand;
	public float n;
	public void Active()
	{
		MyGameObject.SetActive(true);
	}

	void Update()
	{
		ShowTime(GameTimeManager.Instance.GetTimeOfDay());
	}

	void ShowTime(float time)
	{
		int m;
		float h;
		
		m = (int)Mathf.Floor(time);
		h = time - m;
		Vector3 vec = HoutHand.localEulerAngles;
		// 8.0 gives 120°, 17.0 gives -150° and 10.25 gives 52.5°. Lerp clamps times outside this
		// window.
		vec.z = Mathf.Lerp(120, -150, (time - 8) / 9);
		HoutHand.localEulerAngles = vec;
		
		vec = MinuteHand.localEulerAngles;
		vec.z = Mathf.Lerp(0, -360, h);
		MinuteHand.localEulerAngles = vec;
	}
}
