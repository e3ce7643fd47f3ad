/*
 * Hands out pooled environment objects. It chooses the passer pool if flagged, else the passenger
 * pool if flagged, else the general pool. It takes a random free object and activates it in the
 * given lane and z with the environment manager's line manager. When the chosen pool has nothing
 * free it logs and returns null.
 */
using UnityEngine;

public class Maker : MonoBehaviour
{		
	public bool PassngerPoolActive = false;
	public bool PasserPoolActive = false;

	public Pool Pool;
	public PassengerPool PassengerPool;
	public PasserPool PasserPool;

	private LineManager _lineManager;

	void LateUpdate ()
	{
		
	}


	public EnvironmentObject PutEnvironmentObject (int lineNumber, float zPos)
	{
		// The passer flag is checked first, so with both flags set the passenger pool is never
		// used.
		if(PasserPoolActive)
		{
			EnvironmentObject _obj = PasserPool.GetFreeRandom ();
			if(_obj != null)
			{
				_obj.Activate (lineNumber, zPos, CoreManager.Instance.MyEnvironmentManager.MyLineManager);
				return _obj;
			}
			else
			{
				Debug.LogError (name + ": Dont make ENVIRONMENT OBJECT");
				return null;
			}
		}
		else if(PassngerPoolActive)
		{
			EnvironmentObject _obj = PassengerPool.GetFreeRandom ();
			if(_obj != null)
			{
				_obj.Activate (lineNumber, zPos, CoreManager.Instance.MyEnvironmentManager.MyLineManager);
				return _obj;
			}
			else
			{
				Debug.LogError (name + ": Dont make ENVIRONMENT OBJECT");
				return null;
			}
		}
		else
		{
			EnvironmentObject _obj = Pool.GetFreeRandom ();
			if(_obj != null)
			{
				_obj.Activate (lineNumber, zPos, CoreManager.Instance.MyEnvironmentManager.MyLineManager);
				return _obj;
			}
			else
			{
				// An empty general pool is logged as a plain message, whereas the two flagged
				// pools log errors.
				Debug.Log (name + ": Dont make ENVIRONMENT OBJECT");
				return null;
			}
		}
	}
}
