/*
 * Passes CurrentScene to SceneLoader.Instance.IAmLoaded once, when Start runs.
 */
using UnityEngine;

public class IAmLoaded : MonoBehaviour
{
    public Scenes CurrentScene;
    // Use this for initialization
    void Start()
    {
        SceneLoader.Instance.IAmLoaded(CurrentScene);
    }

    // Update is called once per frame
    void Update()
    {

    }


}
