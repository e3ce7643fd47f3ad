/*
 * Start takes this object's own Rigidbody, and each Space press pushes it along transform.up by
 * speed.
 */
using UnityEngine;

public class rigidbodytest : MonoBehaviour
{
		public Rigidbody m;
		public float speed;

		void Start ()
		{
				m = GetComponent <Rigidbody> ();
		}

		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Space)) {
						m.AddForce (transform.up * speed);
				}
		}
}
