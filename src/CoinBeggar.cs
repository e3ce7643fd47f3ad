/*
 * Holds transform and GameObject references for other code to use.
 */
using UnityEngine;

public class CoinBeggar : MonoBehaviour
{

    public Transform MyTransform;
    public GameObject MyGameObject;

}
