/*
 * Base for pooled track objects that sit on a lane at a chosen z. A spawner first asks CanActive
 * whether a lane and z are allowed, then calls Activate, which moves the object to the lane's x
 * and shows it. CanActive rejects any z inside a span listed in
 * NecessaryInfo.Instance.EnvironmentObjectZ. MyZDetail reports this object's own span, from its
 * transform to EndPosition. CanDeactive tells a caller when the object lies far enough behind or
 * ahead of a reference z to be hidden.
 */
using UnityEngine;


public abstract class EnvironmentObject : MonoBehaviour {

    [Header("Refrence")]
    public GameObject MyGameObject;
    public Transform MyTransform;
    public GameObject CatchColliderPlace;
    public LineManager MyLineManager;

    [Header("Navigation")]
    public int CurrentLineNumber;
    public bool DontSpawnCenterLines;
    public bool OnlySpawnInLineOne;

    [Header("Deactive Forward Parametrs")]
    public bool DeactiveFromForward = false;
    public float DistanceDeactiveFromForward;

    [Header("Deactive Back Parametrs")]
    public bool DeactiveFromBack = true;
    public float DistanceDeactiveFromBack = 10f;

    [Header("General")]
    public ObstacleField Field;

    public ObstacleType Type;

    public Transform EndPosition;
    public NecessaryInfo.ZDetail Z;



    #region public Func
    /// <summary>
    /// Editor helper. A BoxCollider added to CatchColliderPlace fits itself to that object's
    /// renderer bounds; its size is copied to a new collider on MyGameObject and the temporary
    /// collider is destroyed.
    /// </summary>
    [ContextMenu("MakeCollider")]
    public void MakeCollider()
    {
        CatchColliderPlace.AddComponent<BoxCollider>();
        MyGameObject.AddComponent<BoxCollider>().size = CatchColliderPlace.GetComponent<BoxCollider>().size;
        DestroyImmediate(CatchColliderPlace.GetComponent<BoxCollider>());
        Debug.Log(this.name + " : Make Collider");
    }

    public NecessaryInfo.ZDetail MyZDetail()
    {
        Z.Start = MyTransform.position.z;
        Z.End = EndPosition.position.z;
        return Z;
    }

    public bool Active
    {
        get
        {
            return MyGameObject.activeSelf;
        }
    }

    public virtual void Activate(int lineNumber, float z, LineManager linemanager)
    {

        MyLineManager = linemanager;
        if (OnlySpawnInLineOne)
        {
            SetPosition(0, z);
        }
        else
        {
            SetPosition(lineNumber, z);
        }
        CurrentLineNumber = OnlySpawnInLineOne ? 0 : lineNumber;
        MyGameObject.SetActive(true);
    }

    public bool CanActive(int lineNumber, float z)
    {
        if (!InBadPosition(z))
        {

           

            if (DontSpawnCenterLines)
            {
                // With DontSpawnCenterLines only the first and last lanes pass, e.g. lanes 0 and 2
                // of three. This reads MyLineManager, which Activate assigns.
                if (lineNumber == 0 || lineNumber == MyLineManager.MyLine.Length-1) 
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return true;
            }
        }

        else
        {
            return false;
        }
    }

    public bool InBadPosition(float z)
    {
        for (int j = 0; j < NecessaryInfo.Instance.EnvironmentObjectZ.Count; j++)
        {
            // The bounds are strict: with a span from 10 to 20, z 15 is rejected while 10 and 20
            // are allowed.
            if (NecessaryInfo.Instance.EnvironmentObjectZ[j].Start < z && NecessaryInfo.Instance.EnvironmentObjectZ[j].End > z)
            {
                return true;
            }
        }
        return false;
    }

    public void SetPosition(int lineNumber,float z)
    {
        CurrentLineNumber = lineNumber;
        // Keeps the current y and changes only x and z.
        Vector3 childTrans = MyTransform.position;
        childTrans.x = MyLineManager.MyLine[lineNumber].X;
        childTrans.z = z;
        MyTransform.position = childTrans;
    }

    /// <summary>
    /// p is the reference z. With DeactiveFromBack and a distance of 10, p 50 hides an object at z
    /// 39 but not one at 40; the forward test mirrors this ahead of p.
    /// </summary>
    public virtual bool CanDeactive(float p)
    {
        if (DeactiveFromBack)
        {
            if (p - DistanceDeactiveFromBack > MyTransform.position.z) 
            {
                return true;
            }
        }
        if(DeactiveFromForward)
        {
            if(p + DistanceDeactiveFromForward < MyTransform.position.z)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void Deactive()
    {
        MyGameObject.SetActive(false);
    }
    public abstract void Interact();


    #endregion
}
