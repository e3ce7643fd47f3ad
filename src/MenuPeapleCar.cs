/*
 * Shows one of several passing cars at a time. Each Check call gives the animator a random speed
 * from 0.5 to 1.5 and activates a random car that differs from the previous one, hiding all the
 * others. Because the previous index starts at 0, the first call never picks car 0.
 */
using System;
using UnityEngine;

public class MenuPeapleCar : MonoBehaviour
{

    public GameObject[] Cars;
    public Animator MyAnimator;
    int random, catchNumber;

    public void Check()
    {
        MyAnimator.speed = UnityEngine.Random.Range(0.5f, 1.5f);
        catchNumber = random;
        random = UnityEngine.Random.Range(0, Cars.Length);
        while (random == catchNumber)
        {
            random = UnityEngine.Random.Range(0, Cars.Length);
        }
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i == random)
            {
                Cars[i].SetActive(true);
            }
            else
            {
                Cars[i].SetActive(false);
            }
        }
    }
}
