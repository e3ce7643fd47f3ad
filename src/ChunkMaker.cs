/*
 * Owns three pools of pre-placed road chunks (normal, crossroad, alley) and lends out inactive
 * ones by type. Start links each chunk back to this manager, turns it 180 degrees about up and
 * parents it here, hiding crossroad and alley chunks at once while normal chunks keep their scene
 * state. GetFreeChunk treats an inactive chunk as free; the caller then activates it through
 * Chunk.Activate, which is what marks it used. Update counts seconds since the last crossroad was
 * handed out.
 */
using UnityEngine;

public class ChunkMaker : MonoBehaviour
{
    public float MinTimeCross;
    public float MaxTimeCross;
    public float AlleyMakeChance;
    public float MakingTimeCrossRoad;
    public float Distance;
    
    public float AlleyChance;
    public float Last;

    public float PlayerDuring=0;
    public float PlayerDuringDistance=0;

    public Chunk LastChunk;
    #region Create Chunks Options
    [Header("Create Details")]
    public int NumberOfNormalChunk;
    [Header("Create Details")]
    public int NumberOfCrossRoadChunk;
    [Header("Create Details")]
    public int NumberOfAlleyChunk;
    [Header("Prefabs")]
    public GameObject NormalChunkPrefab;
    [Header("Prefabs")]
    public GameObject CrossRoadPrefab;
    [Header("Prefabs")]
    public GameObject AlleyChunkPrefab;
    #endregion
    #region PrivateChunks
    public Chunk[] NormalChunk;
    public Chunk[] CrossRoadChunk;
    public Chunk[] AlleyChunk;
    #endregion
    Transform _myTransform;
    /// <summary>
    /// playerZ is not used; returns true once PlayerDuring exceeds PlayerDuringDistance and zeroes
    /// PlayerDuring, which this class does not advance.
    /// </summary>
    public bool BehindMe(float playerZ)
    {
        if (PlayerDuring > PlayerDuringDistance)
        {
            PlayerDuring = 0;
            return true;
        }
        return false;
    }


    // Use this for initialization
    private void Start()
    {
        _myTransform = transform;
        #region Normal
        for (int i = 0; i < NormalChunk.Length; i++)
        {
            NormalChunk[i].MyManager = this;
            NormalChunk[i].MyTransform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            NormalChunk[i].MyTransform.parent = _myTransform;
        }
        #endregion
        #region CrossRoad
        for (int i = 0; i < CrossRoadChunk.Length; i++)
        {
            CrossRoadChunk[i].MyManager = this;
            CrossRoadChunk[i].MyTransform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            CrossRoadChunk[i].MyTransform.parent = _myTransform;
            CrossRoadChunk[i].MyGameObejct.SetActive(false);
        }
        #endregion
        #region Alley
        for (int i = 0; i < AlleyChunk.Length; i++)
        {
            AlleyChunk[i].MyManager = this;
            AlleyChunk[i].MyTransform.rotation = Quaternion.AngleAxis(180, Vector3.up);
            AlleyChunk[i].MyTransform.parent = _myTransform;
            AlleyChunk[i].MyGameObejct.SetActive(false);
        }
        #endregion
    }
    
    private void Update()
    {
        // Seconds since the last crossroad chunk was handed out; GetFreeChunk resets it.
        MakingTimeCrossRoad += Time.deltaTime;
    }

    public Chunk GetFreeChunk(ChunkType type)
    {
        // Up to ten passes over the type switch before giving up, logging and returning null.
        int k = 0;
        while (k<10)
        {
            k++;
        switch (type)
        {
            case ChunkType.Noraml:
                {
                    // Random probing: the loop continues only while some normal chunk is inactive,
                    // so it ends on a free one; when none is free the pass falls through.
                    int c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    while (System.Array.Exists(NormalChunk, n => n.MyGameObejct.activeSelf == false))
                    {
                        if (NormalChunk[c].MyGameObejct.activeSelf == false)
                        {
                            return NormalChunk[c];
                        }
                        c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    }
                }
                break;

            case ChunkType.Alley:
                {

                    // Alleys are taken in index order; when all are busy a random free normal
                    // chunk is returned, so callers may get a different type than they asked for.
                    for (int i = 0; i < AlleyChunk.Length; i++)
                    {
                        if (AlleyChunk[i].MyGameObejct.activeSelf == false)
                        {
                               return AlleyChunk[i];
                        }
                    }

                    int c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    while (System.Array.Exists(NormalChunk, n => n.MyGameObejct.activeSelf == false))
                    {
                        if (NormalChunk[c].MyGameObejct.activeSelf == false)
                        {
                            return NormalChunk[c];
                        }
                        c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    }
                }
                break;
            case ChunkType.CrossRoad:
                {

                    for (int i = 0; i < CrossRoadChunk.Length; i++)
                    {
                        if (CrossRoadChunk[i].MyGameObejct.activeSelf == false)
                        {
                            // Only a real crossroad resets the crossroad timer; the normal-chunk
                            // fallback below leaves it running.
                            MakingTimeCrossRoad = 0;
                            return CrossRoadChunk[i];
                        }
                    }

                    int c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    while (System.Array.Exists(NormalChunk, n => n.MyGameObejct.activeSelf == false))
                    {
                        if (NormalChunk[c].MyGameObejct.activeSelf == false)
                        {
                            return NormalChunk[c];
                        }
                        c = UnityEngine.Random.Range(0, NormalChunk.Length);
                    }
                }
                break;
            default:
                break;
        }
        }
        // Reached only when all ten passes find neither the requested type nor a free normal
        // chunk.
        Debug.Log(name + "  Time: " + Time.time + " Type: " + type);
        return null;
    }

}
