/*
 * Obstacle placed at a given z on one side of the road (x = ±2.75). About three activations in
 * four it slides to the opposite side once the car's z comes within Distance of it. Any trigger
 * contact ends the game.
 */
using UnityEngine;

public class TopDownObstacle : MonoBehaviour {
	
	public TopDownGamePlay GamePlay;
	public float Distance;
	public Transform MyTransform;
	public float GoPosition;
	public GameObject MyGameObject;
	private float t;
	private float cath;
	private bool canGo;
	public bool CanMove = true;
	
	public void Activate (float z) {
		Vector3 m = MyTransform.position;
		m.z = z;
		m.x = (Random.Range (0, 2) > 0 ? -1 : 1) * 2.75f;
		GoPosition = - m.x;
		MyTransform.position = m;
		if (Random.value < 0.75f)
			CanMove = true;
		else
			CanMove = false;
		// The int overload yields 10, 11 or 12.
		Distance = Random.Range (10, 13);
		MyGameObject.SetActive (true);
	}
	
	public void Deactive () {
		t = 0;
		MyGameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (CanMove) {
			if (GamePlay.CarPosition.position.z > MyTransform.position.z - Distance) {
			
				t += Time.deltaTime;
				Vector3 m = MyTransform.position;
				// t * 2 makes the crossing take 0.5 s, and Lerp clamps, so it then stays at
				// GoPosition; t is reset only in Deactive.
				m.x = Mathf.Lerp (- GoPosition , GoPosition , t * 2);
				MyTransform.position = m;
			}
		}
	}
	
	void OnTriggerEnter (Collider c) {
		GamePlay.GameOver ();
	}
}
