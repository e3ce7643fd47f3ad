/*
 * Streams the road ahead of the player: it recycles road chunks and keeps a list of z ranges
 * called sections (traffic rules, alleys, crossroads, end-trip stops, jump roads). It also spawns
 * roadside objects through one MakerDetails settings block per kind. An outside caller drives it
 * by calling UpdatePlayerPosition with the player's z each step. That call adds chunks, raises
 * section enter and exit events, culls objects and sections left behind, and then runs the makers
 * in a fixed order. Each maker counts the distance travelled; once past its threshold it picks a
 * spawn z as the largest of several floors, rejects points in conflicting sections or beyond the
 * built chunks, and asks its pool for an object in a lane. The shared lastObjectZ floor, raised by
 * most successful spawns, keeps later spawns of the makers that read it from landing behind
 * earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnvironmentAdmin : MonoBehaviour
{

    /// <summary>
    /// A z range of road with a type; SearchSections and UpdatePlayerPosition read Start and End as
    /// an inclusive range.
    /// </summary>
    [Serializable]
    public class Section
    {
        public float Start;
        public float End;
        public SectionType Type;
        /// <summary>
        /// Set only for alley and crossroad sections, which span a whole chunk; traffic, end-trip
        /// and jump-road sections leave it null.
        /// </summary>
        public Chunk Chunk;
        public bool Abused;
    }

    /// <summary>
    /// Settings and running state for one spawnable kind: how far apart spawns are, how likely a
    /// spawn is once the distance threshold is crossed, and the pool that supplies the objects.
    /// </summary>
    [Serializable]
    public class MakerDetails
    {
        [Header("Values")]
        public float Distance;
        public float Chance;
        private float _last;
        public float PlayerDuringDistance;
        public float PlayerDuring;
        public float PlayerDuringDistanceMin;
        public float PlayerDuringDistanceMax;
        /// <summary>
        /// Extra gap added every time Last is assigned, so each placement is pushed at least this
        /// far past the value that was computed.
        /// </summary>
        public float NeededArea=5f;

        /// <summary>
        /// Police only: when set, the police maker stops counting distance and retries placement on
        /// every call until it succeeds.
        /// </summary>
        public bool DontMaked;

        [Header("Pool")]
        public Maker Maker;

        /// <summary>
        /// The setter stores value + NeededArea, so assigning 100 with the default NeededArea of 5
        /// makes Last read 105.
        /// </summary>
        public float Last
        {
            get { return _last; }
            set { _last = value + NeededArea; }
        }

        /// <summary>
        /// Picks a new random threshold between the min and max; only the passenger maker calls
        /// this, so the others keep their serialized PlayerDuringDistance.
        /// </summary>
        public void MakeDuringDistance()
        {
            PlayerDuringDistance = UnityEngine.Random.Range(PlayerDuringDistanceMin, PlayerDuringDistanceMax);
        }


        /// <summary>
        /// True once the accumulated distance strictly exceeds the threshold. This does not reset
        /// the counter, so it stays true on later calls until BehindMeRefresh is called.
        /// </summary>
        public bool BehindMe(float playerZ)
        {
     
            if (PlayerDuring > PlayerDuringDistance)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Restarts distance counting; callers do this either before or after rolling the chance,
        /// which decides whether a failed roll retries on the next call.
        /// </summary>
        public void BehindMeRefresh()
        {
            PlayerDuring = 0;
        }

    }

    /// <summary>
    /// Distance trigger for traffic-rule sections; unlike MakerDetails, Last here is a plain field
    /// with no added gap.
    /// </summary>
    [Serializable]
    public class SectionMaker
    {
        [Header("Values")]
        public float Distance;
        public float Chance;
        public float Length;
        public float Last;
        public float PlayerDuringDistance;
        public float PlayerDuring;

        /// <summary>
        /// Resets PlayerDuring to 0 in the same call that returns true, so one crossing of the
        /// threshold yields exactly one true.
        /// </summary>
        public bool BehindMe(float playerZ)
        {
            if (PlayerDuring > PlayerDuringDistance)
            {

                PlayerDuring = 0;
                return true;
            }
            else
                return false;
        }
    }

	/// <summary>
	/// Singleton set in Awake; other code reaches this component through Instance.
	/// </summary>
	private static EnvironmentAdmin _refrence = null;
	public static EnvironmentAdmin Instance { get { return _refrence; } }
	public bool DontMakeEnvironment;

	public LineManager MyLineManager;

	public float MinimumDistance;

	[Header("Actives Environments")]
	public List<EnvironmentObject> ActiveEnvironments;

	public EnvironmentObject AmbulnaceActived;

	public EnvironmentObject PoliceActiveObject;
    public Police PoliceActiveObjectClass;
    public Transform[] FirstMakeCarsTransform;

	/// <summary>
	/// Scratch buffer for one row of coins while it is being built; it is emptied at the end of
	/// each coin attempt.
	/// </summary>
	public List<EnvironmentObject> _lisst = new List<EnvironmentObject>();

	/// <summary>
	/// Passengers waiting for a drop-off point; the end-trip maker serves them one at a time from
	/// index 0.
	/// </summary>
	public List<Passenger> EndTripPassenger;

	/// <summary>
	/// Active sections in insertion order, not sorted by z; culled once their End falls behind the
	/// player.
	/// </summary>
	public List<Section> Sections;

    /// <summary>
    /// Start z of the farthest chunk, recorded by InPositionAvailbleChunk whenever a point lies
    /// past the built road; makers fall back to it as their next Last.
    /// </summary>
    private float LastChunkStartPivot;


	[Header("Chunk Details")]
	public ChunkMaker ChunkDetails;
	/// <summary>
	/// Chunks currently placed; UpdatePlayerPosition needs at least two and InPositionAvailbleChunk
	/// needs at least one.
	/// </summary>
	public List<Chunk> ActivesChunks;

	[Header("Makers Details")]
	public MakerDetails ObstaclesDetail;
    public MakerDetails ObstacleCarsDetail;
    public MakerDetails BumpersDetail;
    public MakerDetails PasserDetail;
	public MakerDetails AmbulanceDetail;
    public bool AmblanceActive;
    public float AmbulanceDistance;
	public MakerDetails CoinsDetail;
	public MakerDetails EndTripDetail;
    public List<EnvironmentObject> EndTripObjects;
	public MakerDetails JumpRoadDetail;

	public MakerDetails PassnegerDetail;
	public MakerDetails BeggarDetail;
	public MakerDetails PitDetail;
	public MakerDetails CoinDetail;
	public MakerDetails PoliceDetail;
    public MakerDetails EasterEgg;
    public Pool CoinPackPool;

    /// <summary>
    /// At most one police object is tracked; this flag, PoliceActiveObject and
    /// PoliceActiveObjectClass are set and cleared together.
    /// </summary>
    public bool PoliceActivated;

	[Header("Sections Details")]
	public SectionMaker TrafficSections;
	/// <summary>
	/// The previous and current player z; the absolute difference between them is the distance each
	/// maker adds to its PlayerDuring.
	/// </summary>
	private float lastplayerZ;
	private float playerZ;


	[Header("Random Distance")]
	public float FogRandomDistance =5f;

	/// <summary>
	/// Raised on every UpdatePlayerPosition call for each section containing the car, not just on
	/// the first entry.
	/// </summary>
	public event Action<EnvironmentAdmin.Section,SectionType> OnEnterSectonsEvent;

	public event Action OnExitSectionsEvent;


	/// <summary>
	/// Shared spawn floor; the setter adds 5, so after a spawn at z 222 the next floor is 227.
	/// </summary>
	private float _lastObjectZcath;

	private float lastObjectZ { get { return _lastObjectZcath; } set { _lastObjectZcath = value + 5f; } }

    /// <summary>
    /// Publishes this component as the singleton before any Start runs.
    /// </summary>
    void Awake()
	{
		_refrence = this;
	}

    /// <summary>
    /// Destroys the component held by the singleton reference when this behaviour is disabled.
    /// </summary>
    void OnDisable()
    {
        Destroy(_refrence);
    }

	/// <summary>
	/// Seeds the floor from the car's z, then places one obstacle car at the z of each preset
	/// transform in a random lane.
	/// </summary>
	void Start ()
	{
		lastObjectZ = CarControler.Instance.MyZ;
		for (int i = 0; i < FirstMakeCarsTransform.Length; i++)
		{
			// Random.Range with ints excludes the max, so the lane is 0..MyLine.Length-1.
			var ob = ObstacleCarsDetail.Maker.PutEnvironmentObject (UnityEngine.Random.Range (0, MyLineManager.MyLine.Length), FirstMakeCarsTransform[i].position.z);
			if (ob != null)
			{
				// Copies the obstacle-car maker's current Last into the floor, which adds another
				// 5 on set.
				lastObjectZ = ObstacleCarsDetail.Last;
                ActiveEnvironments.Add(ob);
			}
		}
	}

	/// <summary>
	/// Returns the farthest object (largest z) that can block a lane, or null if none. Same-lane
	/// objects count unless they are coins; bumps, jump roads and passers count in any lane because
	/// they span the road.
	/// </summary>
	public EnvironmentObject SearchLastEnvironmentObjectInLine(int lineNumber)
	{
		EnvironmentObject r = null;
		List<EnvironmentObject> _le = new List<EnvironmentObject>();
		//Search all environments
		if (ActiveEnvironments.Count > 0)
		{
			for (int i = 0; i < ActiveEnvironments.Count; i ++)
			{
				if (ActiveEnvironments [i].CurrentLineNumber == lineNumber)
				{
					// Coins are left out so a coin row does not push later spawns farther along
					// the lane.
					if (ActiveEnvironments [i].Type != ObstacleType.Coin)
						_le.Add(ActiveEnvironments[i]);
				}
				else if(ActiveEnvironments[i].Type == ObstacleType.Bump || ActiveEnvironments[i].Type == ObstacleType.JumpRoad || ActiveEnvironments[i].Type == ObstacleType.Passer )
				{
					_le.Add(ActiveEnvironments[i]);
				}
			}
		}
		if (_le.Count > 0)
		{
			r = _le[0];
			// Keeps the first candidate on equal z because the comparison is strict.
			for (int i = 0; i < _le.Count; i++)
			{

				if (r.MyTransform.position.z < _le [i].MyTransform.position.z)
				{
					r = _le [i];

				}
			}
			return r;
		}
		return r;
	}

	/// <summary>
	/// Returns the nearest object strictly ahead of carposz, or null. It uses the same lane rules
	/// as the search above, except that coins in the lane do count here.
	/// </summary>
	public EnvironmentObject SearchFirstEnvironmentObjectInLine(int lineNumber,float carposz)
	{
        EnvironmentObject r = null;
		List<EnvironmentObject> _le = new List<EnvironmentObject>();
		//Search all environments
		if (ActiveEnvironments.Count > 0)
		{
			for (int i = 0; i < ActiveEnvironments.Count; i ++)
			{
				if (ActiveEnvironments [i].CurrentLineNumber == lineNumber)
				{
					_le.Add(ActiveEnvironments[i]);
				}
				else if(ActiveEnvironments[i].Type == ObstacleType.Bump || ActiveEnvironments[i].Type == ObstacleType.JumpRoad || ActiveEnvironments[i].Type == ObstacleType.Passer )
				{
					_le.Add(ActiveEnvironments[i]);
				}
			}
		}
		if (_le.Count > 0)
		{
			for (int i = 0; i < _le.Count; i++)
			{
				if (_le [i].MyTransform.position.z > carposz)
				{
					// Keeps the smaller z, so with candidates at 120 and 150 and carposz 100 the
					// result is the one at 120.
					if (r == null || r.MyTransform.position.z > _le [i].MyTransform.position.z)
					{
						r = _le [i];
                    }

				}
			}
			return r;
		}
		return r;
	}

	/// <summary>
	/// Queues a passenger for a drop-off; the end-trip maker places its stop later.
	/// </summary>
	public void PassengerNeedEndTrip(Passenger p)
	{
		EndTripPassenger.Add(p);
	}

	/// <summary>
	/// Collects obstacle cars in one lane whose z lies strictly between point and point + distance,
	/// in ActiveEnvironments order; it returns an empty array when none match.
	/// </summary>
	public ObstacleCar[] FindRadarObstacleCars(float point, float distance,int line)
	{
		List<EnvironmentObject> envs = new List<EnvironmentObject> ();
		for (int i = 0; i < ActiveEnvironments.Count; i++) {
			if (ActiveEnvironments [i].GetComponent<ObstacleCar> () != null) {
				if (point < ActiveEnvironments [i].MyTransform.position.z) {
					if (point + distance > ActiveEnvironments [i].MyTransform.position.z) {
						if (ActiveEnvironments [i].CurrentLineNumber == line) {
							envs.Add (ActiveEnvironments [i]);
						}
					}
				}
			}
		}
		ObstacleCar[] cars = new ObstacleCar[envs.Count];
		for (int i = 0; i < cars.Length; i++) {
			cars [i] = envs [i].GetComponent<ObstacleCar> ();
		}
		return cars;
	}

	/// <summary>
	/// Clears the stretch from the car's z to car z + distance, inclusive at both ends, but spares
	/// the police, the ambulance and any passenger riding in the car. Afterwards it removes any
	/// active police and ambulance regardless of where they are.
	/// </summary>
	public void DeleteForwardEO(float distance)
	{
		List<EnvironmentObject> _les = new List<EnvironmentObject> ();
		for (int i = 0; i < ActiveEnvironments.Count; i++) {
			if (CarControler.Instance.CarTransform.position.z <= ActiveEnvironments[i].MyTransform.position.z)
			{
				if(CarControler.Instance.CarTransform.position.z + distance >= ActiveEnvironments[i].MyTransform.position.z)
				{
					// Police and ambulance are skipped here because they are released separately
					// below, together with their flags.
					if (PoliceActiveObject != ActiveEnvironments [i]
					    && AmbulnaceActived != ActiveEnvironments [i]
					    && !CarControler.Instance.ThisPassengerIsInCar (ActiveEnvironments [i].GetComponent<Passenger>())) {
						_les.Add (ActiveEnvironments [i]);
					}
				}
			}
		}
		// Removal happens in a second pass so the scan above never indexes a list that is
		// shrinking.
		for (int i = 0; i < _les.Count; i++) {
			_les [i].Deactive ();
			ActiveEnvironments.Remove (_les [i]);
		}
		// Releases the police together with its class reference and flag so a new one can spawn.
		if (PoliceActivated) {
			PoliceActiveObject.Deactive ();
			ActiveEnvironments.Remove (PoliceActiveObject);
            PoliceActiveObject = null;
            PoliceActiveObjectClass = null;
            PoliceActivated = false;
		}
		// Releasing the ambulance also stops the road alarm through DEACTIVEAralrm.
		if (AmblanceActive) {
			AmbulnaceActived.Deactive ();
			ActiveEnvironments.Remove (AmbulnaceActived);
            DEACTIVEAralrm();
            AmblanceActive = false;
            AmbulnaceActived = null;
        }
	}

	/// <summary>
	/// Same clearing as DeleteForwardEO but symmetric: objects whose z is within distance of point
	/// on either side, inclusive.
	/// </summary>
	public void DeleteAroundEnvironmentObject(float point,float distance)
	{
		List<EnvironmentObject> _les = new List<EnvironmentObject> ();
		for (int i = 0; i < ActiveEnvironments.Count; i++) {
			if(Mathf.Abs(ActiveEnvironments[i].MyTransform.position.z - point) <= distance)
			{
				if (PoliceActiveObject != ActiveEnvironments [i]
					&& AmbulnaceActived != ActiveEnvironments [i]
				    && !CarControler.Instance.ThisPassengerIsInCar (ActiveEnvironments [i].GetComponent<Passenger>())) {
					_les.Add (ActiveEnvironments [i]);
				}
			}
		}
		for (int i = 0; i < _les.Count; i++) {
			_les [i].Deactive ();
			ActiveEnvironments.Remove (_les [i]);
		}
        if (PoliceActivated)
        {
            PoliceActiveObject.Deactive();
            ActiveEnvironments.Remove(PoliceActiveObject);
            PoliceActiveObject = null;
            PoliceActiveObjectClass = null;
            PoliceActivated = false;
        }
        if (AmblanceActive)
        {
            AmbulnaceActived.Deactive();
            ActiveEnvironments.Remove(AmbulnaceActived);
            DEACTIVEAralrm();
            AmblanceActive = false;
            AmbulnaceActived = null;
        }
    }

	/// <summary>
	/// True if any current section has this type, wherever it lies.
	/// </summary>
	public bool AvaibleThisSectionType(SectionType type)
	{
		for (int i = 0; i < Sections.Count; i++)
		{
			if (Sections [i].Type == type)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when either of the two points in start lies inside the inclusive range of a section
	/// whose type is in the list. Example: points 100 and 130 against a CrossRoad at 120..140
	/// returns true via 130. Only the points themselves are tested. Start must hold two values
	/// whenever a matching section does not contain start[0].
	/// </summary>
	public bool SearchSections(float[] start, params SectionType[] type)
	{
		List<Section> ret = new List<Section> ();
		for (int i = 0; i < Sections.Count; i++) {
			for (int j = 0; j < type.Length; j++) {
				if (Sections [i].Type == type [j])
					ret.Add (Sections [i]);
			}
		}
		if (ret.Count > 0) {
			for (int i = 0; i < ret.Count; i++) {
				if (start[0] >= ret [i].Start && start[0] <= ret [i].End) {
					return true;
				} 
				else if (start[1] >= ret [i].Start && start[1] <= ret [i].End) {
					return true;
				} 
			}
		}
		return false;
	}

    

    /// <summary>
    /// True when z is at or before the farthest chunk's end pivot. When false, it stores that
    /// chunk's start z in LastChunkStartPivot for the caller to fall back to.
    /// </summary>
    public bool InPositionAvailbleChunk(float z)
    {
        Chunk ch = null;
        // Indexes the first chunk directly, so this needs at least one active chunk.
        ch = ActivesChunks[0];
        for (int i = 0; i < ActivesChunks.Count; i++)
        {
            if (ch.EndPivotPosition.position.z < ActivesChunks[i].EndPivotPosition.position.z)
            {
                ch = ActivesChunks[i];
            }
        }
        // Example: if the farthest end pivot is at 400, a z of 410 returns false, while 400 itself
        // returns true.
        if(ch.EndPivotPosition.position.z < z)
        {
            LastChunkStartPivot = ch.MyTransform.position.z;
            return false;
        }
        else
            return true;
    }

	/// <summary>
	/// Each chunk maker snaps the new chunk to the previous last chunk's end pivot and makes it the
	/// new LastChunk; the road stays continuous only if every chunk is built through these three
	/// methods.
	/// </summary>
	void _makeNormalChunk(Chunk readyChunk)
	{
		readyChunk.Activate (ChunkDetails.LastChunk.EndPivotPosition.position, ChunkDetails.LastChunk.EndPivotPosition.rotation);
		ChunkDetails.LastChunk = readyChunk;
		ActivesChunks.Add (readyChunk);
		// Consumes the request set by the traffic-section trigger in UpdatePlayerPosition, so at
		// most one traffic section is made per request, spanning this chunk.
		if (CanMakeSection) {
			CanMakeSection = false;
			MakeTrafficSection (readyChunk.MyTransform.position.z, readyChunk.EndPivotPosition.position.z);
		}
	}

	/// <summary>
	/// Alley chunks register an Alley section over their full length, which most makers then avoid.
	/// </summary>
	void _makeAlleyChunk(Chunk readyChunk)
	{
		readyChunk.Activate (ChunkDetails.LastChunk.EndPivotPosition.position, ChunkDetails.LastChunk.EndPivotPosition.rotation);
		ChunkDetails.LastChunk = readyChunk;
		ActivesChunks.Add (readyChunk);
		this.Sections.Add (new Section () { Start = readyChunk.MyTransform.position.z, End = readyChunk.EndPivotPosition.position.z, Type = SectionType.Alley, Chunk = readyChunk });
	}

	/// <summary>
	/// Crossroad chunks register a CrossRoad section; while any exists, the ambulance maker stays
	/// off.
	/// </summary>
	void _makeCrossRoadChunk(Chunk readyChunk)
	{
		readyChunk.Activate (ChunkDetails.LastChunk.EndPivotPosition.position, ChunkDetails.LastChunk.EndPivotPosition.rotation);
		ChunkDetails.LastChunk = readyChunk;
		ActivesChunks.Add (readyChunk);
		this.Sections.Add (new Section () { Start = readyChunk.MyTransform.position.z, End = readyChunk.EndPivotPosition.position.z, Type = SectionType.CrossRoad, Chunk = readyChunk });

	}

    /// <summary>
    /// Set by the traffic trigger in UpdatePlayerPosition and cleared by the next normal chunk,
    /// which then carries the new traffic section.
    /// </summary>
    public bool CanMakeSection;
	/// <summary>
	/// Adds one chunk, choosing its type from ChunkDetails.MakingTimeCrossRoad. Below MinTimeCross
	/// it picks an alley or a normal chunk; strictly between Min and Max it makes a coin flip
	/// between that logic and a crossroad attempt; otherwise it tries a crossroad. If the pool has
	/// no free chunk of the wanted type, nothing is added.
	/// </summary>
	public void MakeNewChunk()
	{
		Chunk _c = null;
        // With spawning switched off, only normal chunks are built, so no alley or crossroad
        // sections appear.
        if (DontMakeEnvironment)
        {


            _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
            if (_c != null)
            {
                _makeNormalChunk(_c);
            }
        }
        else
        {
            if (ChunkDetails.MakingTimeCrossRoad < ChunkDetails.MinTimeCross)
            {
                if (UnityEngine.Random.value < ChunkDetails.AlleyChance)
                {
                    _c = ChunkDetails.GetFreeChunk(ChunkType.Alley);
                    if (_c != null)
                    {
                        // The new chunk would start at the last end pivot; the alley is refused if
                        // a crossroad or traffic-rule section covers that point or the point 30
                        // further on, and then a normal chunk is built instead.
                        if (!SearchSections(new float[] { ChunkDetails.LastChunk.EndPivotPosition.position.z,
                            ChunkDetails.LastChunk.EndPivotPosition.position.z + 30f }, new SectionType[] { SectionType.CrossRoad,SectionType.NoHorn,SectionType.NoOverSpeed,SectionType.NoStop }))
                        {
                            _makeAlleyChunk(_c);
                            return;
                        }
                    }
                    _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                    if (_c != null)
                    {
                        _makeNormalChunk(_c);
                    }
                    else
                    {

                    }
                }
                else
                {
                    _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                    if (_c != null)
                    {
                        _makeNormalChunk(_c);
                    }
                    else
                    {

                    }
                }
            }
            else if (ChunkDetails.MakingTimeCrossRoad > ChunkDetails.MinTimeCross && ChunkDetails.MakingTimeCrossRoad < ChunkDetails.MaxTimeCross)
            {
                // Reached only when MakingTimeCrossRoad lies strictly between MinTimeCross and
                // MaxTimeCross; a value equal to either bound falls through to the crossroad-only
                // branch below.
                if (UnityEngine.Random.value > .5f)
                {
                    if (UnityEngine.Random.value < ChunkDetails.AlleyChance)
                    {
                        _c = ChunkDetails.GetFreeChunk(ChunkType.Alley);
                        if (_c != null)
                        {
                            if (!SearchSections(new float[] { ChunkDetails.LastChunk.EndPivotPosition.position.z,
                                ChunkDetails.LastChunk.EndPivotPosition.position.z + 30f }, new SectionType[] { SectionType.CrossRoad, SectionType.NoHorn, SectionType.NoOverSpeed, SectionType.NoStop }))
                            {
                                _makeAlleyChunk(_c);
                                return;
                            }
                        }
                        _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                        if (_c != null)
                        {
                            _makeNormalChunk(_c);
                        }
                        else
                        {

                        }
                    }
                    else
                    {
                        _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                        if (_c != null)
                        {
                            _makeNormalChunk(_c);
                        }
                        else
                        {

                        }
                    }
                   
                }
                else
                {
                    _c = ChunkDetails.GetFreeChunk(ChunkType.CrossRoad);
                    if (_c != null && CoreManager.Instance.CanMakeCrossRoad())
                    {

                        // If a free crossroad exists and is allowed but a blocking section covers
                        // either test point, this call adds no chunk at all; the normal-chunk
                        // fallback only runs when the crossroad is unavailable or not allowed.
                        if (!SearchSections(new float[] { ChunkDetails.LastChunk.EndPivotPosition.position.z,
                            ChunkDetails.LastChunk.EndPivotPosition.position.z + 30f }, new SectionType[] { SectionType.NoStop, SectionType.NoOverSpeed, SectionType.NoHorn,SectionType.JumpRoad ,SectionType.Alley }))
                        {
                            _makeCrossRoadChunk(_c);
                        }
                    }
                    else
                    {
                        _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                        if (_c != null)
                        {
                            _makeNormalChunk(_c);
                        }
                        else
                        {

                        }
                    }
                }


            }
            else
            {




                // At or past the limits, a crossroad is tried first; as above, a blocked crossroad
                // leaves this call without a new chunk.
                _c = ChunkDetails.GetFreeChunk(ChunkType.CrossRoad);
                if (_c != null && CoreManager.Instance.CanMakeCrossRoad())
                {

                    if (!SearchSections(new float[] { ChunkDetails.LastChunk.EndPivotPosition.position.z,
                        ChunkDetails.LastChunk.EndPivotPosition.position.z + 30f }, new SectionType[] { SectionType.NoStop, SectionType.NoOverSpeed, SectionType.NoHorn, SectionType.JumpRoad, SectionType.Alley }))
                    {
                        _makeCrossRoadChunk(_c);
                    }
                }
                else
                {
                    _c = ChunkDetails.GetFreeChunk(ChunkType.Noraml);
                    if (_c != null)
                    {
                        _makeNormalChunk(_c);
                    }
                    else
                    {

                    }
                }
            }
        }
	}

	/// <summary>
	/// Adds a NoStop or NoHorn section over the given range. It skips if the range would start
	/// before the end of the most recently added section.
	/// </summary>
	public void MakeTrafficSection(float start,float end)
	{
		if (Sections.Count > 0)
		{
			if (start < Sections[Sections.Count - 1].End)
				return;
		}
		SectionType _t = SectionType.NoHorn;
		// Random.Range(0, 2) with ints yields 0 or 1, so each of the two types has an even chance.
		switch (UnityEngine.Random.Range (0, 2)) {
		case 0:
			_t = SectionType.NoStop;
			break;
		case 1:
			_t = SectionType.NoHorn;
			break;
		default:
			break;
		}
		Sections.Add (new Section () { Type = _t, Start = start, End = end });
	}

	/// <summary>
	/// Releases one object only if it is tracked in ActiveEnvironments, clearing the ambulance or
	/// police state first so a replacement can spawn; untracked objects are left untouched.
	/// </summary>
	public void DeactiveEnvirnmentObject(EnvironmentObject o)
	{
		bool wasIn = false;
		for (int i = 0; i < ActiveEnvironments.Count; i++) {
			if (ActiveEnvironments [i] == o) {
				wasIn = true;
				break;
			}
		}
		if (wasIn) {
			if (o == AmbulnaceActived) {
				AmbulnaceActived = null;
				AmblanceActive = false;
			}
			if (o == PoliceActiveObject) {
				PoliceActiveObject = null;
                PoliceActiveObjectClass = null;
                PoliceActivated = false;
			}
			ActiveEnvironments.Remove (o);
			o.Deactive ();
		}
	}

	/// <summary>
	/// Stops further spawning and strips the tracked objects. Each pass removes every other
	/// element, because removing at i shifts the next one into i before i advances. A list of n
	/// objects keeps floor(n/2) after each pass, so five passes leave floor(n/32): 20 objects go to
	/// 10, 5, 2, 1, 0.
	/// </summary>
	public void ActiveDontMakeEnvironmentObject()
	{
		DontMakeEnvironment = true;
		for (int i = 0; i < ActiveEnvironments.Count; i++)
		{

			ActiveEnvironments[i].Deactive();
			ActiveEnvironments.Remove(ActiveEnvironments[i]);
		}
		for (int i = 0; i < ActiveEnvironments.Count; i++)
		{

			ActiveEnvironments[i].Deactive();
			ActiveEnvironments.Remove(ActiveEnvironments[i]);
		}
		for (int i = 0; i < ActiveEnvironments.Count; i++)
		{

			ActiveEnvironments[i].Deactive();
			ActiveEnvironments.Remove(ActiveEnvironments[i]);
		}
		for (int i = 0; i < ActiveEnvironments.Count; i++)
		{

			ActiveEnvironments[i].Deactive();
			ActiveEnvironments.Remove(ActiveEnvironments[i]);
		}
		for (int i = 0; i < ActiveEnvironments.Count; i++)
		{

			ActiveEnvironments[i].Deactive();
			ActiveEnvironments.Remove(ActiveEnvironments[i]);
		}
	}

	/// <summary>
	/// Main per-step driver: playerTransform drives chunk building, culling and maker distances,
	/// while realCarTransform decides section entry. The order matters, because culling and section
	/// removal run before the makers, which then read the trimmed lists.
	/// </summary>
	public void UpdatePlayerPosition(float playerTransform,float realCarTransform)
	{
		lastplayerZ = playerZ;
        playerZ = playerTransform;


		// Passing the start of the second chunk triggers a new chunk ahead; this needs at least
		// two active chunks.
		if (playerZ > ActivesChunks[1].MyTransform.position.z)
		{
			MakeNewChunk ();
			// Count is checked after the build, so if MakeNewChunk added nothing, no old chunk is
			// dropped either; with five chunks a successful build reaches six and the oldest is
			// released, keeping five.
			if (ActivesChunks.Count == 6)
			{
				ActivesChunks[0].Deactive();
				ActivesChunks.Remove(ActivesChunks[0]);
			}
		}

		for (int i = 0; i < Sections.Count; i++)
		{
			if(realCarTransform >= Sections[i].Start && realCarTransform <= Sections[i].End)
			{
				if (OnEnterSectonsEvent != null) {
					OnEnterSectonsEvent (Sections[i],Sections[i].Type);
				}
			}
		}
		// Fires the exit event on every call while the core's current section ends behind the
		// car's actual z.
		if (CoreManager.Instance.CurrentSection != null) {
			if (CoreManager.Instance.CurrentSection.End < CarControler.Instance.CarTransform.position.z) {
				if (OnExitSectionsEvent != null) {
					OnExitSectionsEvent ();
				}
			}
		}



        // Removing inside this loop shifts the next object into index i, so that object is skipped
        // this call and checked on the next one.
        for (int i = 0; i < ActiveEnvironments.Count; i++)
		{
            if (ActiveEnvironments[i].Active)
            {
                if (ActiveEnvironments[i].CanDeactive(playerZ))
                {
                    if (ActiveEnvironments[i] == AmbulnaceActived)
                    {
                        AmbulnaceActived = null;
                        AmblanceActive = false;
                    }
                    if (ActiveEnvironments[i] == PoliceActiveObject)
                    {
                        PoliceActiveObject = null;
                        PoliceActiveObjectClass = null;
                        PoliceActivated = false;
                        // Losing a police car while it is in the Detecting state counts as fleeing
                        // for quests.
                        if(ActiveEnvironments[i].GetComponent<Police>().CurrentPoliceCar == PoliceCarState.Detecting)
                        {
                            QuestManager.Instance.FleePolice();
                        }
                    }
                    ActiveEnvironments[i].Deactive();
                    ActiveEnvironments.Remove(ActiveEnvironments[i]);
                }
            }


		}

		// Sections whose end is behind the player are dropped, with the same
		// skip-one-after-removal effect as the loop above.
		for (int i = 0; i < Sections.Count; i++)
		{
			if(Sections[i].End <playerZ)
				Sections.Remove (Sections[i]);
		}
		TrafficSections.PlayerDuring += Mathf.Abs (lastplayerZ - playerZ);
		// BehindMe is evaluated first and resets its counter whenever it returns true, even if the
		// flag or chance check then stops the request.
		if (TrafficSections.BehindMe (playerZ) && !CanMakeSection && UnityEngine.Random.Range (0f, 1f) < TrafficSections.Chance)
		{
			if (Sections.Count > 0) {
				TrafficSections.Last = Sections [Sections.Count - 1].End + TrafficSections.Distance;
			} 
			else
				TrafficSections.Last = CarControler.Instance.FogPosition.position.z;

			// The request is served by the next normal chunk built in _makeNormalChunk.
			CanMakeSection = true;


		}


        // When spawning is off, every maker below is skipped, but chunks, sections and culling
        // above still run.
        if (DontMakeEnvironment)
            return;

        ObstaclesDetail.PlayerDuring += Mathf.Abs(lastplayerZ - playerZ);
        // Spawn z is the largest of the shared floor, the previous spawn plus Distance, the lane's
        // farthest object plus Distance and the jittered fog z, and the setter then adds
        // NeededArea. Example: floor 200, Last 180+15, lane 190+15, fog 212 gives 212, stored as
        // 217; a successful spawn then sets the floor to 222.
        if (ObstaclesDetail.BehindMe(playerZ) && UnityEngine.Random.Range(0f, 1f) <= ObstaclesDetail.Chance)
        {
            ObstaclesDetail.BehindMeRefresh();
            int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
            EnvironmentObject e = null;
            if (SearchLastEnvironmentObjectInLine(line) != null)
                ObstaclesDetail.Last = Mathf.Max(lastObjectZ,
                    ObstaclesDetail.Last + ObstaclesDetail.Distance,
                    SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + ObstaclesDetail.Distance,
                                                 CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
            else
                ObstaclesDetail.Last = Mathf.Max(lastObjectZ,
                    ObstaclesDetail.Last + ObstaclesDetail.Distance,
                                                 CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
            // Obstacles may not start inside a crossroad, alley or jump-road section; other
            // section types are allowed.
            if (!this.SearchSections(new float[] { ObstaclesDetail.Last, ObstaclesDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.JumpRoad }))
            {
                if (InPositionAvailbleChunk(ObstaclesDetail.Last))
                {
                    e = ObstaclesDetail.Maker.PutEnvironmentObject(line, ObstaclesDetail.Last);
                    if (e != null)
                    {
                        lastObjectZ = ObstaclesDetail.Last;

                        ActiveEnvironments.Add(e);
                    }
                }
                else
                {
                    // Past the built road: the next attempt is based on the farthest chunk's start
                    // plus the NeededArea gap instead.
                    ObstaclesDetail.Last = LastChunkStartPivot;
                }
            }

        }

		// Passengers, ambulance, drop-offs and police are made only outside minigames.
		if (!CoreManager.Instance.IsMinigame)
		{
			PassnegerDetail.PlayerDuring += Mathf.Abs(lastplayerZ - playerZ);
			if (PassnegerDetail.BehindMe(playerZ))
			{
				// A new random threshold is drawn on each crossing, but the counter is reset only
				// when the chance roll succeeds. After a failed roll, the next call retries as
				// soon as the counter exceeds the newly drawn threshold.
				PassnegerDetail.MakeDuringDistance();
				if (UnityEngine.Random.Range(0f, 1f) <= PassnegerDetail.Chance)
				{
					PassnegerDetail.BehindMeRefresh();
					int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
					EnvironmentObject e = null;
					if (SearchLastEnvironmentObjectInLine(line) != null)
						PassnegerDetail.Last = Mathf.Max(lastObjectZ,
							PassnegerDetail.Last + PassnegerDetail.Distance,
							SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + PassnegerDetail.Distance,
														 CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
					else
						PassnegerDetail.Last = Mathf.Max(lastObjectZ,
							PassnegerDetail.Last + PassnegerDetail.Distance,
														 CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
					// The passenger is checked at 1.8 before and 3.4 after its z, so both ends of
					// its footprint stay out of blocked sections.
					if (!this.SearchSections(new float[] { PassnegerDetail.Last-1.8f, PassnegerDetail.Last + 3.4f }, new SectionType[] { SectionType.CrossRoad,SectionType.EndTrip, SectionType.JumpRoad, SectionType.Alley }))
					{
						if (InPositionAvailbleChunk(PassnegerDetail.Last))
						{
							e = PassnegerDetail.Maker.PutEnvironmentObject(line, PassnegerDetail.Last);
							if (e != null)
							{
								lastObjectZ = PassnegerDetail.Last;
								ActiveEnvironments.Add(e);
							}
						}
                        else
                        {
                            PassnegerDetail.Last = LastChunkStartPivot;
                        }
					}
				}
			}

			AmbulanceDetail.PlayerDuring += Mathf.Abs(lastplayerZ - playerZ);


			// The ambulance needs no crossroad section anywhere, no pending drop-off object, and
			// no active ambulance or police; its counter resets only after a successful placement,
			// so it retries on later calls.
			if (!this.AvaibleThisSectionType(SectionType.CrossRoad)
			    && CoreManager.Instance.CanMakeAmbulance()
			    && EndTripObjects.Count == 0
			    && AmbulanceDetail.BehindMe(playerZ)
			    && !this.AmblanceActive
			    && !this.PoliceActivated
			    && UnityEngine.Random.Range(0f, 1f) <= AmbulanceDetail.Chance)
			{
				int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
				// The ambulance is placed AmbulanceDistance behind the car, plus NeededArea, so it
				// comes from the rear and skips the built-road check.
				AmbulanceDetail.Last = CarControler.Instance.MyZ - AmbulanceDistance;
				AmbulnaceActived = AmbulanceDetail.Maker.PutEnvironmentObject(line, AmbulanceDetail.Last);
				// The object is taken from the pool before the section check; if the check fails
				// it is handed straight back and the road alarm is stopped.
				if (!this.SearchSections(new float[] { AmbulanceDetail.Last, AmbulanceDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.JumpRoad })
				    && AmbulnaceActived != null)
				{

					ActiveEnvironments.Add(AmbulnaceActived);
					AmbulanceDetail.BehindMeRefresh();
					AmblanceActive = true;
				}
				else if (AmbulnaceActived != null)
				{
					AmbulnaceActived.Deactive();
					DEACTIVEAralrm();
					AmbulnaceActived = null;
				}

			}

			// Only one drop-off exists at a time, and none is placed while an ambulance is active.
			if (EndTripPassenger.Count > 0 && EndTripObjects.Count == 0 && !AmblanceActive)
			{
				int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
				if (SearchLastEnvironmentObjectInLine(line) != null)
					EndTripDetail.Last = Mathf.Max(
						lastObjectZ,
						CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
						SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + EndTripDetail.Distance);
				else
					EndTripDetail.Last = Mathf.Max(lastObjectZ, CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
				if (!this.SearchSections(new float[] { EndTripDetail.Last, EndTripDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.JumpRoad }))
				{
					if (InPositionAvailbleChunk(EndTripDetail.Last))
					{
						var envEndTrip = EndTripDetail.Maker.PutEnvironmentObject(line, EndTripDetail.Last);
						if (envEndTrip != null)
						{
							lastObjectZ = EndTripDetail.Last;
							EndTripObjects.Add(envEndTrip);
							envEndTrip.gameObject.GetComponent<EndTrip>().MyPassenger = EndTripPassenger[0];
							ActiveEnvironments.Add(envEndTrip);
							// The drop-off registers an EndTrip section from its start to its
							// EndPosition, which keeps bumpers, passers, pits and coins out of it.
							Sections.Add(new Section() { Type = SectionType.EndTrip, Start = envEndTrip.MyTransform.position.z, End = envEndTrip.EndPosition.position.z });
							// The queue is served first-in, first-out: the passenger linked above
							// is the one removed here.
							this.EndTripPassenger.Remove(EndTripPassenger[0]);
						}
                    }
                    else
                    {
                        EndTripDetail.Last = LastChunkStartPivot;
                    }
				}
			}

			if (!PoliceActivated && !AmblanceActive)
			{
                // Normal mode counts distance and rolls the chance; after a blocked attempt,
                // DontMaked switches to the retry branch below, which ignores distance.
                if (!PoliceDetail.DontMaked)
                {
                    PoliceDetail.PlayerDuring += Mathf.Abs(lastplayerZ - playerZ);


                    if (PoliceDetail.BehindMe(playerZ) && UnityEngine.Random.value <= PoliceDetail.Chance)
                    {

                        // Police always spawn in lane 0.
                        int line = 0;
                        PoliceDetail.BehindMeRefresh();
                        if (SearchLastEnvironmentObjectInLine(line) != null)
                            PoliceDetail.Last = Mathf.Max(
                                CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                                SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + PoliceDetail.Distance);
                        else
                            PoliceDetail.Last = Mathf.Max(
                                CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                                PoliceDetail.Last + PoliceDetail.Distance);
                        // The check covers 3 units before the spawn point as well as the point
                        // itself.
                        if (!this.SearchSections(new float[] { PoliceDetail.Last - 3f, PoliceDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.JumpRoad }))
                        {
                            if (InPositionAvailbleChunk(PoliceDetail.Last))
                            {
                                var envPolice = PoliceDetail.Maker.PutEnvironmentObject(line, PoliceDetail.Last);
                                if (envPolice != null)
                                {
                                    lastObjectZ = PoliceDetail.Last;
                                    ActiveEnvironments.Add(envPolice);
                                    PoliceActivated = true;
                                    PoliceActiveObject = envPolice;
                                    PoliceActiveObjectClass = envPolice.GetComponent<Police>();
                                }
                            }
                            else
                            {
                                PoliceDetail.Last = LastChunkStartPivot;
                                PoliceDetail.DontMaked = true;
                            }
                        }
                        else
                        {
                            PoliceDetail.DontMaked = true;
                        }

                    }

                }
                else
                {
                    // Each retry takes the jittered fog z or the old Last, whichever is larger,
                    // and the setter adds NeededArea, so Last moves ahead by at least that gap on
                    // every call until placement succeeds.
                    PoliceDetail.Last = Mathf.Max(
                                CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                                PoliceDetail.Last);
                    if (!SearchSections(new float[] { PoliceDetail.Last, PoliceDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.JumpRoad })
                        && InPositionAvailbleChunk(PoliceDetail.Last))
                    {
                        PoliceDetail.DontMaked = false;
                        var envPolice = PoliceDetail.Maker.PutEnvironmentObject(0, PoliceDetail.Last);
                        if (envPolice != null)
                        {
                            lastObjectZ = PoliceDetail.Last;
                            ActiveEnvironments.Add(envPolice);
                            PoliceActivated = true;
                            PoliceActiveObject = envPolice;
                            PoliceActiveObjectClass = envPolice.GetComponent<Police>();
                        }
                    }
                }
			}
		}

        // Bumpers and passers run even in minigames and always use lane 0; because their type
        // makes them lane-blocking in the searches above, they affect later spawns in every lane.
        BumpersDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
        if (BumpersDetail.BehindMe(playerZ)  && UnityEngine.Random.Range(0f, 1f) <= BumpersDetail.Chance)
        {
            int line = 0;
            BumpersDetail.BehindMeRefresh();
            EnvironmentObject e = null;
            if (SearchLastEnvironmentObjectInLine(line) != null)
                BumpersDetail.Last = Mathf.Max(lastObjectZ,
                    BumpersDetail.Last + BumpersDetail.Distance,
                                               CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                    SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + BumpersDetail.Distance);
            else
                BumpersDetail.Last = Mathf.Max(new float[]{lastObjectZ,
                    BumpersDetail.Last + BumpersDetail.Distance,
                    CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance)});
            if (!this.SearchSections(new float[] { BumpersDetail.Last, BumpersDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
            {
                if (InPositionAvailbleChunk(BumpersDetail.Last))
                {
                    e = BumpersDetail.Maker.PutEnvironmentObject(line, BumpersDetail.Last);
                    if (e != null)
                    {
                        lastObjectZ = BumpersDetail.Last;

                        ActiveEnvironments.Add(e);
                    }
                }
                else
                {
                    BumpersDetail.Last = LastChunkStartPivot;
                }
            }

        }

        PasserDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
        if (PasserDetail.BehindMe(playerZ)  && UnityEngine.Random.Range(0f, 1f) <= PasserDetail.Chance)
        {
            int line = 0;
            PasserDetail.BehindMeRefresh();
            EnvironmentObject e = null;
            if (SearchLastEnvironmentObjectInLine(line) != null)
                PasserDetail.Last = Mathf.Max(lastObjectZ,
                    PasserDetail.Last + PasserDetail.Distance,
                    CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                    SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + PasserDetail.Distance);
            else
                PasserDetail.Last = Mathf.Max(lastObjectZ,
                    PasserDetail.Last + PasserDetail.Distance,
                                              CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
            if (!this.SearchSections(new float[] { PasserDetail.Last, PasserDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
            {
                if (InPositionAvailbleChunk(PasserDetail.Last))
                {
                    e = PasserDetail.Maker.PutEnvironmentObject(line, PasserDetail.Last);
                    if (e != null)
                    {
                        lastObjectZ = PasserDetail.Last;

                        ActiveEnvironments.Add(e);
                    }

                }
                else
                {
                    PasserDetail.Last = LastChunkStartPivot;
                }
            }
        }

        // Obstacle cars, beggars and pits roll no chance: an attempt is made on every threshold
        // crossing.
        ObstacleCarsDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
        if (ObstacleCarsDetail.BehindMe(playerZ))
        {
            ObstacleCarsDetail.BehindMeRefresh();
            int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
            EnvironmentObject e = null;
            if (SearchLastEnvironmentObjectInLine(line) != null)
                ObstacleCarsDetail.Last = Mathf.Max(lastObjectZ,
                    ObstacleCarsDetail.Last + ObstacleCarsDetail.Distance,
                                                    CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                    SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + ObstacleCarsDetail.Distance);
            else
                ObstacleCarsDetail.Last = Mathf.Max(lastObjectZ,
                    ObstacleCarsDetail.Last + ObstacleCarsDetail.Distance,
                                                    CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
            // Unlike obstacles, obstacle cars are allowed inside alleys.
            if (!this.SearchSections(new float[] { ObstacleCarsDetail.Last, ObstacleCarsDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.EndTrip, SectionType.JumpRoad }))
            {
                if (InPositionAvailbleChunk(ObstacleCarsDetail.Last))
                {
                    e = ObstacleCarsDetail.Maker.PutEnvironmentObject(line, ObstacleCarsDetail.Last);
                    if (e != null)
                    {
                        lastObjectZ = ObstacleCarsDetail.Last;

                        ActiveEnvironments.Add(e);
                    }
                }
                else
                {
                    ObstacleCarsDetail.Last = LastChunkStartPivot;
                }
            }

        }

	
		if (!CoreManager.Instance.IsMinigame)
		{
			BeggarDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
			if (BeggarDetail.BehindMe(playerZ))
			{
				BeggarDetail.BehindMeRefresh();
				int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
				EnvironmentObject e = null;
				if (SearchLastEnvironmentObjectInLine(line) != null)
					BeggarDetail.Last = Mathf.Max(lastObjectZ,
						BeggarDetail.Last + BeggarDetail.Distance,
									  CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
						SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + BeggarDetail.Distance);
				else
					BeggarDetail.Last = Mathf.Max(lastObjectZ,
						BeggarDetail.Last + BeggarDetail.Distance,
						CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
				if (!this.SearchSections(new float[] { BeggarDetail.Last, BeggarDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
				{
					if (InPositionAvailbleChunk(BeggarDetail.Last))
					{
						e = BeggarDetail.Maker.PutEnvironmentObject(line, BeggarDetail.Last);
						if (e != null)
						{
							lastObjectZ = BeggarDetail.Last;

							ActiveEnvironments.Add(e);
						}
                    }
                    else
                    {
                        BeggarDetail.Last = LastChunkStartPivot;
                    }
				}


			}

		}

		PitDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
		if (PitDetail.BehindMe(playerZ))
		{
			PitDetail.BehindMeRefresh();
			int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
			EnvironmentObject e = null;
			if (SearchLastEnvironmentObjectInLine(line) != null)
				PitDetail.Last = Mathf.Max(lastObjectZ,
					PitDetail.Last + PitDetail.Distance,
									   CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
					SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + PitDetail.Distance);
			else
				PitDetail.Last = Mathf.Max(lastObjectZ,
					PitDetail.Last + PitDetail.Distance,
							CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance));
			if (!this.SearchSections(new float[] { PitDetail.Last, PitDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
			{
				if (InPositionAvailbleChunk(PitDetail.Last))
				{
					e = PitDetail.Maker.PutEnvironmentObject(line, PitDetail.Last);
					if (e != null)
					{
						lastObjectZ = PitDetail.Last;

						ActiveEnvironments.Add(e);
					}
                }
                else
                {
                    PitDetail.Last = LastChunkStartPivot;
                }
			}

		}

		// The coin counter resets before the chance roll, so a failed roll waits out the full
		// distance again.
		CoinDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
		if (CoinDetail.BehindMe(playerZ))
		{

			CoinDetail.BehindMeRefresh();
			if (UnityEngine.Random.value <= CoinDetail.Chance)
			{
				
                // ID tags every coin in this row with the same value, 0..1110.
                int ID = UnityEngine.Random.Range(0, 1111);
				// The loop runs from 0 to CoinCount inclusive, so a row has 9 to 15 coins.
				int CoinCount = UnityEngine.Random.Range(8, 15);
				// The lane is drawn from 0..3 directly, and the lane switch below assumes exactly
				// these four lanes.
				int MyLine = UnityEngine.Random.Range(0, 4);
                // The first lane run is 4 to 6 coins long: the lane changes after coin index
                // LineMaxSpeed-1.
                int LineMaxSpeed = UnityEngine.Random.Range(4, 7);
                for (int i = 0; i <= CoinCount; i++)
				{
					if (i != 0)
					{

                        
						// After the first coin, each coin is Distance plus NeededArea past the
						// previous one, since the setter adds the gap; Distance 2 and gap 5 space
						// coins 7 apart.
						CoinDetail.Last = Mathf.Max(
							CoinDetail.Last + CoinDetail.Distance);
					}
					else
					{

						if (SearchLastEnvironmentObjectInLine(MyLine) != null)
							CoinDetail.Last = Mathf.Max(lastObjectZ, CoinDetail.Last + CoinDetail.Distance,
								SearchLastEnvironmentObjectInLine(MyLine).MyTransform.position.z + CoinDetail.Distance);
						else
							CoinDetail.Last = Mathf.Max(lastObjectZ, CoinDetail.Last + CoinDetail.Distance);
					}
					// A blocked point ends the row. If fewer than three coins were attempted, the
					// coins placed so far are handed back at once.
					if (!SearchSections(new float[] { CoinDetail.Last, CoinDetail.Last }, new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
					{
						if (InPositionAvailbleChunk(CoinDetail.Last))
						{
							var k = CoinDetail.Maker.PutEnvironmentObject(MyLine, CoinDetail.Last);
							if (k != null)
							{
								k.GetComponent<Coin>().id = ID;
                                
                                _lisst.Add(k);
							}
							else
							{
								if (i < 3)
								{
									for (int y = 0; y < _lisst.Count; y++)
									{
										_lisst[y].Deactive();
									}
								}
								break;
							}
						}
                        else
                        {
                            // A point past the built road is placed the same way; the chunk check
                            // here only refreshes LastChunkStartPivot.
                            var k = CoinDetail.Maker.PutEnvironmentObject(MyLine, CoinDetail.Last);
                            if (k != null)
                            {
                                k.GetComponent<Coin>().id = ID;

                                _lisst.Add(k);
                            }
                            else
                            {
                                if (i < 3)
                                {
                                    for (int y = 0; y < _lisst.Count; y++)
                                    {
                                        _lisst[y].Deactive();
                                    }
                                }
                                break;
                            }
                            
                        }

					}
					else
					{
						if (i < 3)
						{
							for (int y = 0; y < _lisst.Count; y++)
							{
								_lisst[y].Deactive();
							}
						}
						break;
					}
					// Moves to a neighbouring lane: 0 and 3 have one neighbour and 1 and 2 pick
					// one at random. Later runs are shorter by one: with 5 then 4, the lane
					// changes after index 4 and again after index 7.
					if (i == LineMaxSpeed - 1)
					{
						switch (MyLine)
						{
							case 0:
								MyLine = 1;
								break;
							case 1:
                                if(UnityEngine.Random.value < .5f)
                                    MyLine = 0;
                                else
                                    MyLine = 2;
								break;
							case 2:
                                if (UnityEngine.Random.value < .5f)
                                    MyLine = 1;
                                else
                                    MyLine = 3;
								break;
							case 3:
								MyLine = 2;
								break;
							default:
								break;
						}
						// The extra 1.75, plus NeededArea from the setter, widens the gap at each
						// lane change.
						CoinDetail.Last = CoinDetail.Last + 1.75f;
                        LineMaxSpeed = UnityEngine.Random.Range(4, 7);
                        LineMaxSpeed += i;
					}
				}
				// Rows shorter than seven coins are discarded whole; longer rows are handed to
				// ActiveEnvironments for culling and lane searches.
				if (_lisst.Count >= 7)
				{
					for (int y = 0; y < _lisst.Count; y++)
					{
						ActiveEnvironments.Add(_lisst[y]);
					}
					_lisst.Clear();
				}
				else
				{
					for (int y = 0; y < _lisst.Count; y++)
					{
						_lisst[y].Deactive();
					}
					_lisst.Clear();
				}
			}
		}


		if (!CoreManager.Instance.IsMinigame)
		{
			JumpRoadDetail.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
			if (JumpRoadDetail.BehindMe(playerZ) && UnityEngine.Random.value <= JumpRoadDetail.Chance)
			{
				int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
				JumpRoadDetail.BehindMeRefresh();
				if (SearchLastEnvironmentObjectInLine(line) != null)
				{
					Debug.ClearDeveloperConsole();
					JumpRoadDetail.Last = Mathf.Max(lastObjectZ,
						JumpRoadDetail.Last + JumpRoadDetail.Distance,
						CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
						SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + JumpRoadDetail.Distance);
				}
				else
					JumpRoadDetail.Last = Mathf.Max(lastObjectZ,
						CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
						JumpRoadDetail.Last + JumpRoadDetail.Distance);
				// A jump road needs 5 units clear before it and 36 after, matching the section it
				// registers below.
				if (!SearchSections(new float[] { JumpRoadDetail.Last - 5f, JumpRoadDetail.Last + 36f },
					new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
				{
					if (InPositionAvailbleChunk(JumpRoadDetail.Last))
					{
						var jumpRoad = JumpRoadDetail.Maker.PutEnvironmentObject(line, JumpRoadDetail.Last);
						if (jumpRoad != null)
						{
							lastObjectZ = JumpRoadDetail.Last;
							ActiveEnvironments.Add(jumpRoad);
							// Registers a 36-unit JumpRoad section from the stored Last, which
							// keeps most other makers and crossroad chunks off the ramp.
							Sections.Add(new Section() { Start = JumpRoadDetail.Last, End = (JumpRoadDetail.Last) + 36, Type = SectionType.JumpRoad });
						}
					}
					else {
                        JumpRoadDetail.Last = LastChunkStartPivot;
					}
				}
			}
		}


        // Easter eggs spawn only while the current features enable them and fewer than four
        // numbers are recorded in CoreManager.EasterEggNumber.
        if (FeaturesSystem.Instance.GetCurrentFeatures().EasterEgg && CoreManager.Instance.EasterEggNumber.Count < 4)
        {
            EasterEgg.PlayerDuring += Mathf.Abs(playerZ - lastplayerZ);
            if (EasterEgg.BehindMe(playerZ) && UnityEngine.Random.value <= EasterEgg.Chance)
            {
                int line = UnityEngine.Random.Range(0, MyLineManager.MyLine.Length);
                EasterEgg.BehindMeRefresh();
                if (SearchLastEnvironmentObjectInLine(line) != null)
                {
                    EasterEgg.Last = Mathf.Max(lastObjectZ,
                        EasterEgg.Last + this.EasterEgg.Distance,
                                                    CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                        SearchLastEnvironmentObjectInLine(line).MyTransform.position.z + EasterEgg.Distance);
                }
                else
                {
                    EasterEgg.Last = Mathf.Max(lastObjectZ,
                                                     CarControler.Instance.FogPosition.position.z + UnityEngine.Random.Range(-FogRandomDistance, FogRandomDistance),
                        EasterEgg.Last + EasterEgg.Distance);
                }
                if (!SearchSections(new float[] { EasterEgg.Last, EasterEgg.Last + 2f },
                    new SectionType[] { SectionType.CrossRoad, SectionType.Alley, SectionType.EndTrip, SectionType.JumpRoad }))
                {
                    if (InPositionAvailbleChunk(EasterEgg.Last))
                    {
                        var easterEgg = EasterEgg.Maker.PutEnvironmentObject(line, EasterEgg.Last);
                        if (easterEgg != null)
                        {
                            lastObjectZ = EasterEgg.Last;
                            ActiveEnvironments.Add(easterEgg);
                        }
                    }
                    else
                    {
                        EasterEgg.Last = LastChunkStartPivot;
                    }
                }
            }

        }


	}


	public event Action<Transform, Ambulance> IwANTalarm;
	/// <summary>
	/// Forwards an alarm request with its transform and ambulance to listeners of IwANTalarm;
	/// nothing happens when there are no listeners.
	/// </summary>
	public void IwantAlarm(Transform t, Ambulance a)
	{
		if (IwANTalarm != null) {
			IwANTalarm (t,a);
		}

	}

	/// <summary>
	/// Stops the road alarm through the core's alarm system; called whenever an ambulance is
	/// released.
	/// </summary>
	public void DEACTIVEAralrm()
	{
        CoreManager.Instance.MyAlarmSystem.StopAlarmRoad ();
	}

    /// <summary>
    /// In development builds, the Z key runs the lane search for lanes 0 to 3.
    /// </summary>
    void Update()
    {
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                for (int i = 0; i < 4; i++)
                {
                    if(SearchLastEnvironmentObjectInLine(i)!=null)
                    {
                    }
                }
            }
        }
    }
}
