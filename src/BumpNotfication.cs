/*
 * Activates a notification object and plays its sound on Show, reached through a static instance
 * set in Awake; nothing here deactivates the object.
 */
using UnityEngine;

public class BumpNotfication : MonoBehaviour
{
    private static BumpNotfication _refrence = null;
    public static BumpNotfication Instance
    {
        get
        {
            return _refrence;
        }
    }
    public AudioSource MyAudioSource;
    public GameObject D;
    void Awake()
    {
        _refrence = this;
    }
    void OnDisable()
    {
        Destroy(_refrence);
    }
    public void Show()
    {
        D.SetActive(true);
        MyAudioSource.Play();
    }
}
