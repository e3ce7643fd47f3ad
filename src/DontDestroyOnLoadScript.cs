/*
 * Keeps MyGameObject alive across scene loads once this component starts.
 */
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour {
    public GameObject MyGameObject;
    private void Start()
    {
        DontDestroyOnLoad(MyGameObject);
    }
}
