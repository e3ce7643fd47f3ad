/*
 * Shows or hides MyGameObject; Show calls SetActive only when the object is not already active
 * itself.
 */
using UnityEngine;

public class CloudMessage : MonoBehaviour
{
    public GameObject MyGameObject;

    public void Show()
    {
        if(!MyGameObject.activeSelf)
        {
            MyGameObject.SetActive(true);
        }
    }
    public void Deactive()
    {
        MyGameObject.SetActive(false);
    }
}
