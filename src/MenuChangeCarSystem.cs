/*
 * Runs the menu showroom: two mount points hold the displayed car (R) and the incoming car (O),
 * and animation-driven calls move and destroy these models as the showroom switches between them.
 * A model is placed at a mount by parenting it there with zero local position and rotation, and
 * the model it replaces is destroyed. The static Shomarande counts enables across every instance,
 * so the first enable always shows one random accident car with its shadow, and each later enable
 * does so half the time. OnEndAnimation and EndOut only raise events to whoever subscribed.
 */
using System;
using UnityEngine;

public class MenuChangeCarSystem : MonoBehaviour {

    public GameObject[] AcidentCars;
    public GameObject Shadow;
    public Transform RCarTransform, OCarTransform;
    GameObject RCarCatch, OCarCatch;

    /// <summary>
    /// Static, so the count carries over between instances and scene loads within a run.
    /// </summary>
    public static int Shomarande = 0;
    public event Action OnEndAnimationEvent;
    public event Action OnEndOut;
    private void OnEnable()
    {
        if (Shomarande < 1)
        {
            int randomIndex = UnityEngine.Random.Range(0, AcidentCars.Length);
            for (int i = 0; i < AcidentCars.Length; i++)
            {
                if (i == randomIndex)
                {
                    if (AcidentCars[i])
                    {
                        AcidentCars[i].SetActive(true);
                    }
                }
                else
                {
                    AcidentCars[i].SetActive(false);
                }
            }
            Shadow.SetActive(true);
        }
        else
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                int randomIndex = UnityEngine.Random.Range(0, AcidentCars.Length);
                for (int i = 0; i < AcidentCars.Length; i++)
                {
                    if (i == randomIndex)
                    {
                        if (AcidentCars[i])
                        {
                            AcidentCars[i].SetActive(true);
                        }
                    }
                    else
                    {
                        AcidentCars[i].SetActive(false);
                    }
                }
                Shadow.SetActive(true);
            }
            else
            {
                for (int i = 0; i < AcidentCars.Length; i++)
                {
                    AcidentCars[i].SetActive(false);
                }
                Shadow.SetActive(false);
            }
        }
        Shomarande++;
    }



    public void OnEndAnimation()
    {
        if (OnEndAnimationEvent != null)
        {
            OnEndAnimationEvent();
        }
    }


    /// <summary>
    /// Places the model at the R mount and destroys the previous R model; NewToR does exactly the
    /// same.
    /// </summary>
    public void SetTransformR(GameObject carObj)
    {
        Transform traget = carObj.transform;
        traget.parent = RCarTransform;
        traget.localPosition = new Vector3(0f, 0f, 0f);
        traget.localEulerAngles = new Vector3(0f, 0f, 0f);
        Destroy(RCarCatch);
        RCarCatch = carObj;
    }
    public void NewToR(GameObject newC)
    {
        Transform traget = newC.transform;
        traget.parent = RCarTransform;
        traget.localPosition = new Vector3(0f, 0f, 0f);
        traget.localEulerAngles = new Vector3(0f, 0f, 0f);
        Destroy(RCarCatch);
        RCarCatch = newC;
    }
    /// <summary>
    /// Stages the incoming model at the O mount, destroying any earlier staged model; this must run
    /// before ChangeCarModels, which reads OCarCatch.
    /// </summary>
    public void SetTransformO(GameObject carObj)
    {
        Transform traget = carObj.transform;
        traget.parent = OCarTransform;
        traget.localPosition = new Vector3(0f, 0f, 0f);
        traget.localEulerAngles = new Vector3(0f, 0f, 0f);
        Destroy(OCarCatch);
        OCarCatch = carObj;
    }
    /// <summary>
    /// Destroys the displayed model, moves the staged one to the R mount and leaves the O slot
    /// empty.
    /// </summary>
    public void ChangeCarModels()
    {
        Destroy(RCarCatch);
        Transform traget = OCarCatch.transform;
        traget.parent = RCarTransform;
        traget.localPosition = new Vector3(0f, 0f, 0f);
        traget.localEulerAngles = new Vector3(0f, 0f, 0f);
        RCarCatch = OCarCatch;
        OCarCatch = null;
    }
    public void Destroy2()
    {
        Destroy(OCarCatch);
        Destroy(RCarCatch);
        OCarCatch = null;
        RCarCatch = null;
    }
    public void EndOut()
    {
        if (OnEndOut != null)
        {
            OnEndOut();
        }
    }
}
