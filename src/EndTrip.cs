/*
 * Road marker of the place where a rider's trip ends; it keeps the rider it was laid for.
 */
using UnityEngine;

public class EndTrip : MonoBehaviour
{
	Passenger _myPassenger;
	public Passenger MyPassenger
	{
		get { return _myPassenger; }
		set { _myPassenger = value; }
	}
}
