/*
 * Debug-build sound test: each frame, keys Q, W, E, R and T play MyPart entries 0 to 4 through the
 * AudioManager singleton, with true passed only for T.
 */
using UnityEngine;

public class audioTest : MonoBehaviour 
{
	/// <summary>
	/// Must hold at least five entries, or pressing the matching key throws
	/// IndexOutOfRangeException.
	/// </summary>
	public AudioManager.AudioPart[] MyPart;

	// Update is called once per frame
	void Update () 
	{
		if (Debug.isDebugBuild) 
		{
			if (Input.GetKeyDown (KeyCode.Q))
				AudioManager.Instance.Play (MyPart [0], false);
			if (Input.GetKeyDown (KeyCode.W))
				AudioManager.Instance.Play (MyPart [1], false);
			if (Input.GetKeyDown (KeyCode.E))
				AudioManager.Instance.Play (MyPart [2], false);
			if (Input.GetKeyDown (KeyCode.R))
				AudioManager.Instance.Play (MyPart [3], false);
			if (Input.GetKeyDown (KeyCode.T))
				AudioManager.Instance.Play (MyPart [4], true);
		}
	}
}
