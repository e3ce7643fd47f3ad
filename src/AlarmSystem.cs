/*
 * Warns of an ambulance coming up behind the taxi: shows the ambulance's road warning from
 * GiveAlarmRoad until the ambulance has passed the taxi, crashed or gone, or until StopAlarmRoad.
 */
using UnityEngine;

public class AlarmSystem : MonoBehaviour
{
	Ambulance _currentAmbulance;
	Transform _ambulanceTransform;

	public void GiveAlarmRoad(Transform t, Ambulance a)
	{
		StopAlarmRoad();
		_ambulanceTransform = t;
		_currentAmbulance = a;
		_currentAmbulance.MyAlarmRoad.MyGameObject.SetActive(true);
	}

	public void StopAlarmRoad()
	{
		if (_currentAmbulance != null)
		{
			_currentAmbulance.MyAlarmRoad.MyGameObject.SetActive(false);
		}
		_currentAmbulance = null;
		_ambulanceTransform = null;
	}

	void Update()
	{
		if (_currentAmbulance == null)
			return;
		if (!_currentAmbulance.Active
			|| _currentAmbulance.CurrentState == ObstacleCarState.Crash
			|| _ambulanceTransform.position.z > CarControler.Instance.CarTransform.position.z)
		{
			StopAlarmRoad();
		}
	}
}
