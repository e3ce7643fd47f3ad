/*
 * Pairs a skip-click threshold with the Time.timeScale that the quest panel applies once the
 * threshold is reached.
 */
using UnityEngine;

[System.Serializable]
public class SpeedPerClickStructure 
{
	public int clicks;
	public float speed;
}
