/*
 * Panel that shows a rider's request to get out: the rider's head, the kerb to stop at (right for
 * the last lane, left for the first) and a bar that empties as the taxi drives on past the asking
 * point, coloured by the fare band the rider would pay in (green, yellow, red).
 */
using UnityEngine;
using UnityEngine.UI;

public class PassengerExitPlan : MonoBehaviour
{
	public GameObject MyGameObject;
	public GameObject RightSide;
	public GameObject LeftSide;
	public Image PassengerHead;
	public Image DistanceBar;
	public Color GreenColor;
	public Color YellowColor;
	public Color RedColor;

	Passenger _currentPassenger;
	public Passenger CurrentPassenger
	{
		get { return _currentPassenger; }
	}

	public void Active(bool right, Passenger p)
	{
		_currentPassenger = p;
		RightSide.SetActive(right);
		LeftSide.SetActive(!right);
		PassengerHead.sprite = p.HeadSprite;
		MyGameObject.SetActive(true);
		Refresh();
	}

	public void Hide()
	{
		_currentPassenger = null;
		MyGameObject.SetActive(false);
	}

	void Update()
	{
		if (_currentPassenger != null)
			Refresh();
	}

	void Refresh()
	{
		float passed = CarControler.Instance.CarTransform.position.z - _currentPassenger.AskToExitPosz;
		DistanceBar.fillAmount = Mathf.Clamp01(1 - passed / NecessaryInfo.Instance.RedLengthTripEnd);
		switch (_currentPassenger.CurrentMode())
		{
			case ExitingMode.Green:
				DistanceBar.color = GreenColor;
				break;
			case ExitingMode.Yellow:
				DistanceBar.color = YellowColor;
				break;
			default:
				DistanceBar.color = RedColor;
				break;
		}
	}
}
