/*
 * Warns of an ambulance coming up behind the taxi: shows the ambulance's road warning from
 * GiveAlarmRoad until the ambulance has passed the taxi, crashed or gone, or until StopAlarmRoad.
 */
using UnityEngine;

public class AlarmSystem : MonoBehaviour
{
	public Ambulance CurrentAmbulance;
	Transform _ambulanceTransform;

	public void GiveAlarmRoad(Transform t, Ambulance a)
	{
		StopAlarmRoad();
		_ambulanceTransform = t;
		CurrentAmbulance = a;
		CurrentAmbulance.MyAlarmRoad.MyGameObject.SetActive(true);
	}

	public void StopAlarmRoad()
	{
		if (CurrentAmbulance != null)
		{
			CurrentAmbulance.MyAlarmRoad.MyGameObject.SetActive(false);
		}
		CurrentAmbulance = null;
		_ambulanceTransform = null;
	}

	void Update()
	{
		if (CurrentAmbulance == null)
			return;
		if (!CurrentAmbulance.Active
			|| CurrentAmbulance.CurrentState == ObstacleCarState.Crash
			|| _ambulanceTransform.position.z > CarControler.Instance.CarTransform.position.z)
		{
			StopAlarmRoad();
		}
	}
}
