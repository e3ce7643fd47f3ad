/*
 * A lane marker: Init renames the object after its Number, and X reports the lane's world x
 * position.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
	public Transform MyTransfrom;
	public int Number;

	[ContextMenu ("Init")]
	public void Init ()
	{
		gameObject.name = "Line "+Number;
	}

	public float X
	{
		get{return MyTransfrom.position.x; }
	}
}
