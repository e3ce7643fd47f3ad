using UnityEngine;

public class LineController : MonoBehaviour
{
	[System.Serializable]
	public class Line {
		public float Pos;		
	}

	public  Line[] MyLine;
	public int CurrentLine = 2;


	void Start() 
	{
	}

	// Update is called once per frame
	void Update() 
	{
	}
}
