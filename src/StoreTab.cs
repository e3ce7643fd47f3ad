/*
 * Base component for every store tab scene, holding its root object, transform and tab type.
 */
using UnityEngine;

public class StoreTab : MonoBehaviour
{ 
    public GameObject MyGameObject;
    public Transform MyTransform;
    public StoreTabs MyType;
}
