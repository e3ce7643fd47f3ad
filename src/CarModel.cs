/*
 * Holds a car's driving parameters, wheel and body references, and renderers, and derives size and
 * audio data from them. Calcute fills the tuning values from RangePower, and MeshRenderer gathers
 * the child renderers. GetMeshFilter and GetSizeCarCollider depend on that gathered list.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarModel : MonoBehaviour
{
    public bool Edit;

    [Range(0, 1f)]
    public float RangePower;

    public Transform MyTransform;
    public Animator BodyAnimator;
    public CarAudioType MyCarAudioType;
    public Transform BodyTransform;

    public float MinSpeed;
    public float MaxSpeed;
    public float RangeLevelSpeed;
    public float GasAddTime;
    public float BrakeReduceSpeedTime;
    public float IdleReduceSpeedTime;
    public float StartChance;
    public float StartingCarTime;
    public Transform[] CarWheelDiffrencial;
    public Transform[] CarWheel;
    public Transform[] ForwardWheel;

    public int PassengerCapacityMax = 4;

    public Transform ExuastPos;
    public Transform RightLight;
    public Transform LeftRight;


    public MeshRenderer[] carMeshRenderers;


    public Material[] MyMaterial;


    [ContextMenu("Calcute")]
    public void Calcute()
    {
        // Each value is interpolated by RangePower in [0,1]. At 0.5 this gives MinSpeed 6,
        // MaxSpeed 27.5, RangeLevelSpeed 11, GasAddTime 2.5, BrakeReduceSpeedTime 1.25,
        // IdleReduceSpeedTime 9 and StartChance 0.85. StartingCarTime and PassengerCapacityMax are
        // left as they are.
        MinSpeed = Mathf.Lerp(5, 7, RangePower);
        MaxSpeed = Mathf.Lerp(25, 30, RangePower);
        RangeLevelSpeed = Mathf.Lerp(12, 10, RangePower);
        GasAddTime = Mathf.Lerp(3, 2, RangePower);
        BrakeReduceSpeedTime = Mathf.Lerp(2, 0.5f, RangePower);
        IdleReduceSpeedTime = Mathf.Lerp(8, 10, RangePower);
        StartChance = Mathf.Lerp(0.7f, 1, RangePower);

    }

    [ContextMenu("ShadowOff")]
    public void ShadowOff()
    {

        // Needs carMeshRenderers filled first, for example by calling MeshRenderer().
        for (int i = 0; i < carMeshRenderers.Length; i++)
        {
            carMeshRenderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            carMeshRenderers[i].receiveShadows = false;
        }
    }

    public CarAudioSource GetAudioSource()
    {

      return  NecessaryInfo.Instance.GetCarAudioSource(MyCarAudioType).MySource;
    }

    [ContextMenu("MeshRenderer")]

    public void MeshRenderer()
    {
        carMeshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
    }

    public MeshFilter GetMeshFilter()
    {
        MeshFilter meshFilter = null;
        // Returns the filter on the first gathered renderer whose lowercased name starts with b,
        // or null if no renderer matches.
        for (int i = 0; i < carMeshRenderers.Length; i++)
        {
            if (carMeshRenderers[i].name.ToLower().StartsWith("b"))
            {
                meshFilter = carMeshRenderers[i].GetComponent<MeshFilter>();
                break; 
            }

        }
        return meshFilter ;
    }

    public Vector3 GetSizeCarCollider()
    {
       if(GetMeshFilter()!=null)
       {
            // Swaps y and z of the mesh's local bounds size, so (2, 1.5, 4) becomes (2, 4, 1.5); a
            // result of (-1, -1, -1) means no matching mesh was found.
            Vector3 bound= GetMeshFilter().mesh.bounds.size;
            float z =bound.z;
            bound.z = bound.y;
            bound.y = z;

            return bound;
       }
        return new Vector3(-1, -1, -1);
    }

}
