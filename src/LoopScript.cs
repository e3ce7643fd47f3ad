using UnityEngine;

public class LoopScript : MonoBehaviour
{
	public MeshRenderer MR;
	public Transform Mt;

	// Use this for initialization
	void Start ()
	{
		Mt = GetComponent<Transform> ();
		MR = GetComponent<MeshRenderer> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(MR.isVisible == false)
		{
			Vector3 pos = Mt.localPosition;
			pos.z += 60;
			Mt.position = pos;
		}
	}
}
