/*
 * Receives collision callbacks for its object and takes no action on them.
 */
using UnityEngine;

public class EnvironsSystem : MonoBehaviour {

    void OnCollisionEnter(Collision collision) {
        


    }
}
