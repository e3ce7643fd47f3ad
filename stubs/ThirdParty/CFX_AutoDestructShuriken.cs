// Stand-in for Cartoon FX's CFX_AutoDestructShuriken (a particle effect that removes itself when done):
// no particles here; it only gives its own transform.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public Transform MyTransform
    {
        get { return transform; }
    }
}
