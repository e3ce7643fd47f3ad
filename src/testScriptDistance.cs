using UnityEngine;

public class testScriptDistance : MonoBehaviour
{
		public Transform poistion;
		public Transform mytransform;

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
