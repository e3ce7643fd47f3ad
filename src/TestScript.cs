/*
 * On each A press, stores M.GetFreeRandom() in oo and calls Activate(0, 0, l) on it.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
    public Pool M;
    public EnvironmentObject oo;
    public LineManager l;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
            oo = M.GetFreeRandom();
            oo.Activate(0, 0, l);
        }
	}
}
