/*
 * In debug builds, shows a frame rate every half second; other builds hide MyGameObejct.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fps : MonoBehaviour
{
    public GameObject MyGameObejct;

    public Text t;


    float frameCount = 0;

    float dt = 0.0f;

    float fps = 0.0f;

    float updateRate = 4.0f;

    void Start()
    {
        if (Debug.isDebugBuild)
        {
            StartCoroutine(Starts(0.5f));
        }
        else
        {
            MyGameObejct.SetActive(false);
        }
    }

    void Update()
    {

    }

    IEnumerator Starts(float s)
    {
        yield return new WaitForSeconds(s);
        // Uses one frame's deltaTime with no averaging, so 0.02 s shows "Fps : 50.00".
        float FakeFps = (1.0f / Time.deltaTime);
        t.text = "Fps : " + FakeFps.ToString("00.00");
        StartCoroutine(Starts(0.5f));
    }

}
