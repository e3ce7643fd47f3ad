/*
 * Makes MyTransform trail CameraPos. Each frame it moves 9 × deltaTime of the remaining gap, so at
 * 60 fps it closes about 15% of the gap per frame and eases in with no fixed duration.
 */
using UnityEngine;

public class CameraLerp : MonoBehaviour
{
    public Transform MyTransform;
    public Transform CameraPos;
    bool Lerping;
    Vector3 _catch;
    float t;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        if (MyTransform.position != CameraPos.position)
        {            
            MyTransform.position = Vector3.Lerp(MyTransform.position, CameraPos.position, Time.deltaTime * 9);
        }
    }
}
