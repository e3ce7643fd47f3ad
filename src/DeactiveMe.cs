/*
 * Hides Me and adds it to s.s, once in Start and again on every call to D.
 */
using UnityEngine;

public class DeactiveMe : MonoBehaviour {

    // Use this for initialization
    public GameObject Me;
    public ExhaustScript s;
	void Start () {
        Me.SetActive(false);
        s.s.Add(Me);
	}

    public void D()
    {
        Me.SetActive(false);
        s.s.Add(Me); 
    }
}
