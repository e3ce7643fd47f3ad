/*
 * Keeps the most recently awakened instance as the static Instance and destroys that component
 * when disabled.
 */
using UnityEngine;

public class PhoneAward : MonoBehaviour
{
	static PhoneAward _refrence = null;

	public static PhoneAward Instance{get {return _refrence;}}

	void Awake()
	{
		_refrence = this;
	}
	void OnDisable()
	{
		Destroy (_refrence);
	}
}
