/*
 * Moves any collider that enters this trigger to SpawnTransform's x position, leaving its y and z
 * unchanged.
 */
using UnityEngine;

public class AparatTrigger : MonoBehaviour {
    public Transform SpawnTransform;


    private void OnTriggerEnter(Collider c) {
        var t = c.transform.position;
        t.x = SpawnTransform.position.x;
        c.transform.position = t;
    }
}
