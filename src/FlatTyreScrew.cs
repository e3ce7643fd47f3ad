/*
 * Holds a screw's transform, whether it currently has a nut, and which nut that is.
 */
using UnityEngine;


public class FlatTyreScrew : MonoBehaviour
{
    public enum State
    {
        HaveNut,
        HavntNut,
    }
   public State CurrentState;
    public Transform MyTransform;
    public FlatTureNut MyNut;
    

}
