/*
 * Builds an endless track from pooled chunks. Start fills a pool of hidden normal chunks, each
 * from a random prefab, and a pool of hidden crossroad chunks, then lays the first ChunksCount
 * chunks end to end. Each new chunk is taken by GetFreeItem, placed at LastPivot, announced
 * through OnMakeLastChunkEvent and queued in ActiveChunk. When the oldest chunk reports the
 * player, CheckPlayerPos appends a new chunk and then hides and drops the oldest. A pending
 * end-trip object is placed on the next normal chunk.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentManager : MonoBehaviour {

    //Chank
    public Chunk[] ChunkNormal;
    public Chunk[] ChunkWhithCharah;
    public GameObject ChunkWhithCharahPrefab;
    public GameObject[] ChunkNormalsPrefab;
    /// <summary>
    /// Up to this many seconds since the last crossroad, only normal chunks are made; past
    /// MaxCrossRoadTime a crossroad is forced.
    /// </summary>
    public float MinCrossRoadTime;
    public float MaxCrossRoadTime;
    /// <summary>
    /// Chunks on the track in placement order; index 0 is the oldest, the one CheckPlayerPos tests
    /// and removes.
    /// </summary>
    public List<Chunk> ActiveChunk;
    public int ChunksCount;
    public float LastPosChunk;

    public Transform LastPivot;

    //Other Prefab
    public LineManager MyLineManager;
    public ObstacleInfo MyObstalesInfo;

    //Change Chank
    public delegate void ChangeLastChunk(Chunk Chank);
    public event ChangeLastChunk OnMakeLastChunkEvent;

    //All Var

    public Chunk LastChunk;
    public float ChunkMakeTime;
    public float LastChunkMaked;

    public int NormalChunkCount;
    public int CrossRoadChunkCount;

    //End Trip
    public bool EndTripMake = false;

    public Passenger ExitingPassenger;

    [Header("Pools")]
    public Pool ObstaclePool;
    public Pool ObsatacleCarPool;
    public Pool PassengerPool;
    public Pool PasserPool;

    public Pool BumpPool;
    public Pool CoinPool;

    public Pool EndTripPool;
    public Pool AmbulancePool;
    public Pool JumpRoadPool;

    public bool[] LinesUse;

    #region Unity Func

    // Use this for initialization
    void Start()
    {

        ChunkNormal = new Chunk[NormalChunkCount];
        ChunkWhithCharah = new Chunk[CrossRoadChunkCount];

        for (int i = 0; i < ChunkNormal.Length; i++)
        {
            ChunkNormal[i] = (Instantiate(ChunkNormalsPrefab[Random.Range(0, ChunkNormalsPrefab.Length)]) as GameObject).GetComponent<Chunk>();
            ChunkNormal[i].MyGameObejct.SetActive(false);
        }
        for (int i = 0; i < ChunkWhithCharah.Length; i++)
        {
            ChunkWhithCharah[i] = (Instantiate(ChunkWhithCharahPrefab) as GameObject).GetComponent<Chunk>();

            ChunkWhithCharah[i].MyGameObejct.SetActive(false);
        }
        StartMaking();
        LinesUse = new bool[MyLineManager.MyLine.Length];
        RefreshLine();
    }

    private void StartMaking()
    {
        for (int i = 0; i < ChunksCount; i++)
        {
            MakeNewChunk();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Accumulates scaled frame time, so crossroad timing follows game time and stands still
        // while Time.timeScale is 0.
        ChunkMakeTime += Time.deltaTime;
    }

    #endregion

    /// <summary>
    /// Returns the first chunk whose MyGameObejct is inactive. It searches the normal pool when n
    /// is 0 and the crossroad pool for any other n, and returns null when every chunk in that pool
    /// is active.
    /// </summary>
    public Chunk GetFreeItem(int n)
    {


        if (n == 0)
        {
            for (int i = 0; i < ChunkNormal.Length; i++)
            {
                if (!ChunkNormal[i].MyGameObejct.activeSelf)
                {
                    return ChunkNormal[i];

                }

            }
        }
        else
        {
            for (int i = 0; i < ChunkWhithCharah.Length; i++)
            {
                if (!ChunkWhithCharah[i].MyGameObejct.activeSelf)
                {
                    return ChunkWhithCharah[i];

                }

            }

        }
        return null;
    }

    public void MakeNewChunk()
    {
        // Chooses by the time since the last crossroad. With MinCrossRoadTime 5 and
        // MaxCrossRoadTime 10, 4 seconds gives a normal chunk, 7 seconds a coin flip and 12
        // seconds a crossroad.
        if (ChunkMakeTime - LastChunkMaked <= MinCrossRoadTime)
        {
            LastChunk = GetFreeItem(0);
            LastChunk.Activate(LastPivot.position, LastPivot.rotation);

        }
        else if (ChunkMakeTime - LastChunkMaked <= MaxCrossRoadTime)
        {
            if (Random.Range(0, 2) == 1)
            {
                LastChunk = GetFreeItem(1);
                LastChunk.Activate(LastPivot.position, LastPivot.rotation);
                // Only crossroad chunks restart the timer, so during a run of normal chunks a
                // crossroad grows from possible to certain.
                LastChunkMaked = ChunkMakeTime;
            }
            else
            {
                LastChunk = GetFreeItem(0);
                LastChunk.Activate(LastPivot.position, LastPivot.rotation);
            }

        }
        else
        {
            LastChunk = GetFreeItem(1);
            LastChunk.Activate(LastPivot.position, LastPivot.rotation);
            LastChunkMaked = ChunkMakeTime;

        }
        RefreshLine();
        if (OnMakeLastChunkEvent != null)
        {
            OnMakeLastChunkEvent(LastChunk);
        }
        // A pending end trip is tried only on normal chunks; after a crossroad it waits for a
        // later chunk.
        if (EndTripMake)
        {
            switch (LastChunk.MyType)
            {
                case ChunkType.Noraml:
                    MakeEndTrip(ExitingPassenger, LastChunk);
                    break;
                case ChunkType.CrossRoad:
                    break;
                default:
                    break;
            }
        }
        LastPivot = LastChunk.EndPivotPosition;

        ActiveChunk.Add(LastChunk);


    }



    /// <summary>
    /// Draws random lanes until it finds one not yet claimed, then marks it and returns its index,
    /// so within one chunk no lane is handed out twice. The loop ends only if some lane is still
    /// free since the last RefreshLine.
    /// </summary>
    public int GiveChanceLine()
    {


        int L = Random.Range(0, LinesUse.Length);
        while (LinesUse[L])
        {
            L = Random.Range(0, LinesUse.Length);

        }

        LinesUse[L] = true;

        return L;



    }

    public void RefreshLine()
    {
        for (int i = 0; i < LinesUse.Length; i++)
        {
            LinesUse[i] = false;

        }
    }

    public void CheckPlayerPos(Transform s)
    {
        if (ActiveChunk.Count == 0)
        {

        }
        else
        {
            if (ActiveChunk[0].CheckPlayerPos(s))
            {
                // The new chunk is taken from its pool before the oldest is hidden, so that pool
                // needs a free chunk while all current ones are still active.
                MakeNewChunk();
                ActiveChunk[0].Deactive();
                ActiveChunk.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Tries one random lane at the start z of lastchunk. When no end-trip object is free or
    /// CanActive refuses, EndTripMake stays set and a later normal chunk retries.
    /// </summary>
    public void MakeEndTrip(Passenger p, Chunk lastchunk)
    {
        EnvironmentObject r = EndTripPool.GetFreeRandom();
        if (r != null)
        {
            int i = Random.Range(0, MyLineManager.MyLine.Length);
            if (r.CanActive(i, lastchunk.MyTransform.position.z))
            {
                r.Activate(i, lastchunk.MyTransform.position.z, MyLineManager);
                r.GetComponent<EndTrip>().MyPassenger = p;
                EndTripMake = false;
            }
        }
        else
        {

        }
    }
}
