/*
 * Keeps the screen awake. When the Loader scene loads additively, it either leaves for the Menu or
 * sets Load, depending on whether EndAnimation is already set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLoading : MonoBehaviour
{
    public GameObject MyGameObject;
    public bool Load;
    public bool EndAnimation;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    /// <summary>
    /// Unsubscribes from the static sceneLoaded event so it no longer calls into a destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name == "Loader")
        {
            switch (arg1)
            {
                case LoadSceneMode.Additive:
                    // If the animation has ended, this object is destroyed and the menu loaded;
                    // otherwise Load records that the Loader scene is ready.
                    if (EndAnimation)
                    {
                        Destroy(MyGameObject);
                        SceneLoader.Instance.Load(Scenes.Menu);
                    }
                    else
                    {


                        Load = true;
                    }
                    break;
                case LoadSceneMode.Single:
                    break;

            }
        }
    }
}
