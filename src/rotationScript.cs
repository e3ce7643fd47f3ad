using UnityEngine;

public class rotationScript : MonoBehaviour
{
	public Transform m;
	public float speed;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		m.Rotate (0, speed, 0);
	}
}
