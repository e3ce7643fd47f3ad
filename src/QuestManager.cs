/*
 * Builds the working quest list and tracks which three entries are active, turning gameplay events
 * into quest progress. Awake expands the inspector list into realQuests, one copy per repeat round
 * with scaled targets and xp, then restores the three active indexes and their progress from
 * PlayerPrefs. Each gameplay method routes to _AddProgressForTypes or
 * _AddProgressForTypesConsideringParameter, and these advance unfinished active quests and raise
 * OnQuestDone. MakeNewQuests then replaces finished slots by walking forward from maxQuestIndex,
 * and Save writes the slots back. QuestSettings arrays are read by the integer value of a quest's
 * type, so they must cover every QuestType.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( QuestSettings ) )]
[RequireComponent( typeof( QuestTextTranslator ) )]
public class QuestManager : MonoBehaviour {
	private static QuestManager _instance;
	/// <summary>
	/// Inspector list of base quests; realQuests is built from it in Load and is the list that gets
	/// indexed at run time.
	/// </summary>
	public Quest[] quests;
	/// <summary>
	/// Three indexes into realQuests, one per visible slot. They are kept from the inspector only
	/// in a debug build with testMode on.
	/// </summary>
	public int[] currentQuestIndexes;
	public QuestTextTranslator translator;
	public QuestSettings settings;
	private Quest[] realQuests;
	/// <summary>
	/// While false, both progress helpers return at once, so gameplay events are ignored.
	/// </summary>
	public bool IsCounting = true;

	public delegate void questDone( Quest q );
	/// <summary>
	/// Raised from _QuestCompleted when a quest reaches at least 100 percent while being advanced.
	/// </summary>
	public event questDone OnQuestDone;

	public static QuestManager Instance {
		get { return _instance; }
	}

	public bool testMode;

	/// <summary>
	/// How many times the base list is copied into realQuests. Round 0 uses factor 1, and round j
	/// uses j times the multiplier, capped at the matching max.
	/// </summary>
	public int repeatQuestsTimes = 1;
	public float paramsMultiply;
	public float singleRoundParamsMultiply;
	public float paramsMaxMultiply;
	public float singleRoundMaxMultiply;
	public float scoreMultiply;
	public float scoreMaxMultiply;


	public int MaxQuestIndex {
		get { return maxQuestIndex; }
	}

	/// <summary>
	/// Highest realQuests index handed out so far. MakeNewQuests searches onward from here and
	/// wraps to 0 at the end.
	/// </summary>
	private int maxQuestIndex;

	private bool isLoaded;

	void Awake() {
		// Instance is set before Load, so other scripts can reach it from their own Awake or Start
		// once this has run.
		_instance = this;
		Load();
	}

	[ContextMenu( "Clear Quest Info" )]
	void clearQuestInfo() {
		// Deletes the index and progress keys that Save writes, for the three slots.
		for ( int j = 0; j < 3; j++ ) {
			PlayerPrefs.DeleteKey( "q" + j );
			PlayerPrefs.DeleteKey( "qv" + j );

		}
	}

	[ContextMenu( "Find Bad Quests" )]
	void FindBadQuests() {
		for ( int j = 0; j < quests.Length; j++ ) {
			if ( quests[j].param == null || quests[j].param.Length == 0 ) {
				Debug.Log( "Quest " + j + " is bad" );
			}
		}
	}
	[ContextMenu( "Find Repetetive Quests" )]
	void FindRepetetiveQuests() {
		List<int> repetetiveIndexes = new List<int>();
		for ( int j = 0; j < quests.Length - 1; j++ ) {
			if ( Quest.IsThisQuestsFromAFamily( quests[j].type, quests[j + 1].type ) ) {
				repetetiveIndexes.Add( j + 1 );
			}
		}
		if ( repetetiveIndexes.Count == 0 ) {
			Debug.Log( "No repetetive quests found." );
			return;
		}
		int count = repetetiveIndexes.Count;
		// Swaps the first half of the found positions, rounded up. For example, 5 found gives 5/2
		// = 2, plus 1 for the odd count, so 3.
		int maxReplacements = repetetiveIndexes.Count / 2;
		if ( repetetiveIndexes.Count % 2 == 1 ) {
			maxReplacements++;
		}
		for ( int j = 0; j < maxReplacements; j++ ) {
			int index1 = repetetiveIndexes[j];
			int randomIndex = 0;
			int loopcounts = 0;
			do {
				// The int overload excludes its upper bound, so randomIndex runs from 1 to
				// Length-2 and both randomIndex-1 and randomIndex+1 stay in range.
				randomIndex = Random.Range( 1, quests.Length - 1 );
				if ( ++loopcounts > 20 ) {
					Debug.LogError( "error in loop" );
					return;
				}
			}
			// The candidate is rejected if moving the quest there would put it next to its family,
			// or if the quest moved out would land next to its own family. After 20 failed tries
			// the helper stops.
			while ( Quest.IsThisQuestsFromAFamily( quests[index1].type, quests[randomIndex + 1].type ) ||
			Quest.IsThisQuestsFromAFamily( quests[index1].type, quests[randomIndex - 1].type ) ||
			Quest.IsThisQuestsFromAFamily( quests[randomIndex].type, quests[index1 + 1 < quests.Length ? index1 + 1 : index1 - 1].type ) ||
			Quest.IsThisQuestsFromAFamily( quests[randomIndex].type, quests[index1 - 1].type ) );
			Swap( index1, randomIndex );
		}
		repetetiveIndexes.Clear();
		string indexesText = string.Empty;
		for ( int j = 0; j < quests.Length - 1; j++ ) {
			if ( Quest.IsThisQuestsFromAFamily( quests[j].type, quests[j + 1].type ) ) {
				repetetiveIndexes.Add( j + 1 );
				if ( !string.IsNullOrEmpty( indexesText ) ) {
					indexesText += ",";
				}
				// Logs j, the first index of each repeating pair, while the list holds j+1.
				indexesText += j;
			}
		}
		string afterText = repetetiveIndexes.Count == 0 ? "no" : "" + repetetiveIndexes.Count;
		Debug.Log( "Found " + count + " repetetive quests before, " + afterText + " after (" + indexesText + ")"
 );
	}
	void Swap( int p, int r ) {
		Quest q = quests[p];
		quests[p] = quests[r];
		quests[r] = q;
	}
	public bool IsLoaded {
		get { return isLoaded; }
	}
	public void Save() {
		for ( int j = 0; j < currentQuestIndexes.Length; j++ ) {
			PlayerPrefs.SetInt( "q" + j, currentQuestIndexes[j] );
			// Progress is read through the indexer, so slot j saves the realQuests entry it points
			// to.
			PlayerPrefs.SetFloat( "qv" + j, this[j].ProgressFloat );
		}
	}
	/// <summary>
	/// Builds realQuests and then restores the slots. It runs in Awake, so settings must already be
	/// assigned for the isOneGameRoundQuest lookup.
	/// </summary>
	void Load() {
		int realRepeat = repeatQuestsTimes;
		realQuests = new Quest[quests.Length * realRepeat];
		for ( int j = 0; j < realRepeat; j++ ) {
			float paramTimes, paramSingleTimes, xpTimes;
			if ( j == 0 ) {
				xpTimes = 1;
				paramSingleTimes = 1;
				paramTimes = 1;
			} else {
				// Example: for round j=2 with scoreMultiply 0.5 and scoreMaxMultiply 0.8, the
				// factor is Min(1.0, 0.8) = 0.8, so a base xp of 50 becomes 40.
				xpTimes = Mathf.Min( j * scoreMultiply, scoreMaxMultiply );
				paramTimes = Mathf.Min( j * paramsMultiply, paramsMaxMultiply );
				paramSingleTimes = Mathf.Min( j * singleRoundParamsMultiply, singleRoundMaxMultiply );
			}
			for ( int k = 0; k < quests.Length; k++ ) {
				// Round j occupies the block that starts at j*quests.Length. With 10 base quests,
				// round 2 quest 3 lands at index 23.
				int index = k + j * quests.Length;
				realQuests[index] = new Quest();
				realQuests[index].type = quests[k].type;
				realQuests[index].param = new int[quests[k].param.Length];

				realQuests[index].rewardCoins = quests[k].rewardCoins;
				realQuests[index].isNotAvailable = quests[k].isNotAvailable;
				for ( int l = 0; l < quests[k].param.Length; l++ ) {
					if ( l == 0 ) {
						// Only param[0] is scaled. Single-round types use the single-round factor,
						// and all other params are copied unchanged.
						if ( settings.isOneGameRoundQuest[(int)realQuests[index].type] ) {
							realQuests[index].param[0] = (int)( quests[k].param[0] * paramSingleTimes );
						} else {
							realQuests[index].param[0] = (int)( quests[k].param[0] * paramTimes );
						}
					} else {
						realQuests[index].param[l] = quests[k].param[l];
					}
				}
				realQuests[index].xp = (int)( quests[k].xp * xpTimes );
			}
		}
		maxQuestIndex = 0;
		bool whenDebugTestMode = Debug.isDebugBuild && testMode;
		// Outside debug test mode the inspector indexes are discarded, so the slots always come
		// from PlayerPrefs.
		if ( whenDebugTestMode == false || currentQuestIndexes == null || currentQuestIndexes.Length < 3 ) {
			currentQuestIndexes = new int[3];
		}
		for ( int i = 0; i < currentQuestIndexes.Length; i++ ) {
			// With no saved value, slot i defaults to index i, so a fresh install starts on
			// realQuests 0, 1 and 2.
			int index = PlayerPrefs.GetInt( "q" + i, i );
			if ( whenDebugTestMode == false ) {
				currentQuestIndexes[i] = index;
				// In test mode, saved progress is read from PlayerPrefs but not applied.
				realQuests[currentQuestIndexes[i]].SetProgress( PlayerPrefs.GetFloat( "qv" + i, 0f ) );
			}
			// Seeds maxQuestIndex with the highest active index, so new quests are taken from
			// after it.
			if ( currentQuestIndexes[i] > maxQuestIndex )
				maxQuestIndex = currentQuestIndexes[i];
		}
		isLoaded = true;

	}

	void Start() {
		// A slot whose quest is disabled, either on the quest itself or for its type in settings,
		// gets its progress set to param[0]. MakeNewQuests then runs once to refill finished
		// slots.
		bool anyChanges = false;
		for ( int j = 0; j < currentQuestIndexes.Length; j++ ) {
			if ( realQuests[currentQuestIndexes[j]].isNotAvailable ||
			settings.IsNotAvailable[(int)realQuests[currentQuestIndexes[j]].type] ) {
				realQuests[currentQuestIndexes[j]].SetProgress( realQuests[currentQuestIndexes[j]].param[0] );
				anyChanges = true;
			}
		}
		if ( anyChanges ) {
			MakeNewQuests();
		}
	}

	public void GuessQuestsIfNeeded() {
		_GuessQuests( true );
	}
	public void FixQuests() {
		_GuessQuests( false );
	}
	/// <summary>
	/// Picks the first realQuests index where the running xp sum reaches userXp. Since userXp is 0
	/// here, index 0 is chosen when its xp is 0 or more. With true, the slots move to minIndex,
	/// minIndex+1 and minIndex+2 only if every slot is below minIndex. With false, they move there
	/// always.
	/// </summary>
	void _GuessQuests( bool checkForCurrentQuests ) {
		int userXp = 0;
		int minIndex = 0;
		int maxTempIndex = 0;
		int xpSum = 0;
		for ( int i = 0; i < realQuests.Length; i++ ) {
			xpSum += realQuests[i].xp;
			if ( xpSum >= userXp ) {
				minIndex = i;
				break;
			}
		}

		for ( int k = 0; k < 3; k++ ) {
			maxTempIndex = Mathf.Max( maxTempIndex, currentQuestIndexes[k] );
		}
		if ( checkForCurrentQuests ) {
			if ( maxTempIndex < minIndex ) {
				for ( int j = 0; j < 3; j++ ) {
					currentQuestIndexes[j] = minIndex + j;
				}
			}
		} else {
			for ( int j = 0; j < 3; j++ ) {
				currentQuestIndexes[j] = minIndex + j;
			}
		}
	}

	/// <summary>
	/// Maps slot 0, 1 or 2 to the active realQuests entry. Any other index throws.
	/// </summary>
	public Quest this[int index] {
		get {
			return realQuests[currentQuestIndexes[index]];
		}
	}

	void _QuestCompleted( int i ) {

		Quest q = this[i];
		if ( OnQuestDone != null ) {
			OnQuestDone( q );
		}
	}
	/// <summary>
	/// Calls Reset on each unfinished active quest whose type is in the given list.
	/// </summary>
	void _ClearProgressForTypes( params QuestType[] types ) {
		for ( int i = 0; i < currentQuestIndexes.Length; i++ ) {
			Quest q = this[i];
			if ( q.Finished ) {
				continue;
			}
			for ( int j = 0; j < types.Length; j++ ) {
				if ( q.type == types[j] ) {
					q.Reset();
					break;
				}
			}
		}
	}
	/// <summary>
	/// Adds the amount to each unfinished active quest whose type appears in the list. A quest
	/// counts once per call even if its type is listed twice. A quest that reaches 100 percent
	/// fires OnQuestDone.
	/// </summary>
	void _AddProgressForTypes( float progressAmount, params QuestType[] types ) {
		if ( IsCounting == false ) {
			return;
		}
		for ( int i = 0; i < currentQuestIndexes.Length; i++ ) {
			Quest q = this[i];
			if ( q.Finished ) {
				continue;
			}
			for ( int j = 0; j < types.Length; j++ ) {
				if ( q.type == types[j] ) {
					q.ProgressHappened( progressAmount );
					if ( q.ProgressPercent >= 1 ) {
						_QuestCompleted( i );
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// Like _AddProgressForTypes for a single type, but every condition must hold. A condition
	/// whose paramIndex is beyond the quest's param array fails. Each one compares quest param
	/// first and event value second.
	/// </summary>
	void _AddProgressForTypesConsideringParameter( float progressAmount, QuestType type, params ParameterCondition[] parameterConditions ) {
		if ( IsCounting == false ) {
			return;
		}
		for ( int i = 0; i < currentQuestIndexes.Length; i++ ) {
			Quest q = this[i];
			if ( q.Finished ) {
				continue;
			}
			if ( q.type == type ) {
				bool allConditionsMet = true;
				for ( int j = 0; j < parameterConditions.Length; j++ ) {

					ParameterCondition pa = parameterConditions[j];
					if ( q.param.Length <= pa.paramIndex ) {
						allConditionsMet = false;
						break;
					}
					if ( IsConditionMet( q.param[pa.paramIndex], pa.matchCondition, pa.paramValue ) == false ) {
						allConditionsMet = false;
						break;
					}

				}
				if ( allConditionsMet ) {
					q.ProgressHappened( progressAmount );
					if ( q.ProgressPercent >= 1 ) {
						_QuestCompleted( i );
					}
				}
			}
		}
	}
	bool IsConditionMet( int p1, MatchingOperators opr, int p2 ) {
		switch ( opr ) {
		case MatchingOperators.EqualTo:
		// Any operator not listed falls back to equality.
		default:
			return p1 == p2;
		case MatchingOperators.MoreThan:
			return p1 > p2;
		case MatchingOperators.MoreThanOrEqualTo:
			return p1 >= p2;
		case MatchingOperators.LessThan:
			return p1 < p2;
		case MatchingOperators.LessThanOrEqualTo:
			return p1 <= p2;
		}
	}

	/// <summary>
	/// Run at the end of each game so that unfinished single-round quests start over. Finished ones
	/// keep their state until they are replaced.
	/// </summary>
	public void ResetProgressForOneGameTypes() {

		for ( int i = 0; i < currentQuestIndexes.Length; i++ ) {
			Quest q = this[i];
			if ( q.Finished ) {
				continue;
			}
			if ( settings.isOneGameRoundQuest[(int)q.type] ) {
				q.Reset();
			}
		}
	}
	public void BoughtSomethingFromStore() {
		_AddProgressForTypes( 100, QuestType.BuySomething );
	}
	public void DistanceCovered( float deltaDistance, bool isInSideLanes, bool isAccelerating, float speed ) {
		_AddProgressForTypes( deltaDistance, QuestType.CoverDistance, QuestType.CoverDistanceOneGame );
		// The quest's param[1] is its speed limit. For GoLessThanXSpeed with param[1] = 60,
		// distance counts only while (int)speed is 59 or less. The GoMoreThan checks use LessThan,
		// so they count only above the limit.
		_AddProgressForTypesConsideringParameter( deltaDistance, QuestType.GoLessThanXSpeed, new ParameterCondition( 1, MatchingOperators.MoreThan, (int)speed ) );
		_AddProgressForTypesConsideringParameter( deltaDistance, QuestType.GoLessThanXSpeedOneGame, new ParameterCondition( 1, MatchingOperators.MoreThan, (int)speed ) );
		_AddProgressForTypesConsideringParameter( deltaDistance, QuestType.GoMoreThanXSpeed, new ParameterCondition( 1, MatchingOperators.LessThan, (int)speed ) );
		_AddProgressForTypesConsideringParameter( deltaDistance, QuestType.GoMoreThanXSpeedOneGame, new ParameterCondition( 1, MatchingOperators.LessThan, (int)speed ) );
		if ( isInSideLanes ) {
			_AddProgressForTypes( deltaDistance, QuestType.CoverDistanceInSideLanes, QuestType.CoverDistanceInSideLanesOneGame );
		}
		if ( isAccelerating ) {
			_AddProgressForTypes( deltaDistance, QuestType.CoverDistanceWithGas, QuestType.CoverDistanceWithGasOneGame );
		}
	}
	public void EarnedMoney( int amount = 1 ) {
		_AddProgressForTypes( amount, QuestType.EarnMoney, QuestType.EarnMoneyOneGame );
	}
	public void PickedUpPassenger( PassengerType type, bool byHorn, bool isCarFull ) {
		_AddProgressForTypes( 1, QuestType.PickUpPassengers, QuestType.PickUpPassengersOneGame );
		_AddProgressForTypesConsideringParameter( 1, QuestType.PickUpSpecificPassenger, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
		_AddProgressForTypesConsideringParameter( 1, QuestType.PickUpSpecificPassengerOneGame, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
		if ( byHorn ) {
			_AddProgressForTypes( 1, QuestType.PickUpPassengerByHorn, QuestType.PickUpPassengerByHornOneGame );
		}
		if ( isCarFull ) {
			_AddProgressForTypes( 1, QuestType.FillYourCarWithPassengers );
		}
	}
	public void DropOffPassenger( PassengerType type, bool wasAloneEntireTrip ) {
		_AddProgressForTypes( 1, QuestType.DropOffPassengers, QuestType.DropOffPassengersOneGame );
		_AddProgressForTypesConsideringParameter( 1, QuestType.DropOffSpecificPassengers, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
		_AddProgressForTypesConsideringParameter( 1, QuestType.DropOffSpecificPassengersOneGame, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
		if ( wasAloneEntireTrip ) {
			_AddProgressForTypes( 1, QuestType.GoTripOnePassengerOnly );
		}
	}
	public void AmbulanceAvoided() {
		_AddProgressForTypes( 1, QuestType.AvoidAmbulance, QuestType.AvoidAmbulanceOneGame );
	}
	public void CrashIntoAmbulance( int totalDistance ) {
		_Crash( totalDistance );
		_AddProgressForTypes( 1, QuestType.CrashWithAmbulance );
	}
	public void CrashedIntoObstacle( ObstacleType type, int totalDistance ) {
		// Cones count only as cone hits. They do not take the crash path.
		if ( type == ObstacleType.Cone ) {
			_HitCone();
		} else {
			_Crash( totalDistance );
			_AddProgressForTypesConsideringParameter( 1, QuestType.HitObstacle, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
		}
	}
	public void CrashedIntoCar( CarType type, int totalDistance ) {
		_Crash( totalDistance );
		_AddProgressForTypesConsideringParameter( 1, QuestType.CrashIntoSpecificCar, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
	}
	void _Crash( int totalDistance ) {
		_AddProgressForTypes( 1, QuestType.Crash );
		// Counts a crash when param[1] <= totalDistance <= param[2]. With params 100 and 500, a
		// crash at 300 counts and one at 600 does not.
		_AddProgressForTypesConsideringParameter( 1, QuestType.CrashBetween,
		new ParameterCondition( 1, MatchingOperators.LessThanOrEqualTo, totalDistance ),
		new ParameterCondition( 2, MatchingOperators.MoreThanOrEqualTo, totalDistance )
		);
	}

	public void NearMiss() {
		_AddProgressForTypes( 1, QuestType.NearMiss, QuestType.NearMissOneGame );
	}
	public void Horn() {
		_AddProgressForTypes( 1, QuestType.Horn, QuestType.HornOneGame );
	}
	public void HornForCar( CarType type ) {
		_AddProgressForTypesConsideringParameter( 1, QuestType.HornForSpecificCar, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)type ) );
	}
	public void PassedSpeedBump( bool isAccelerating, bool throughEmptyBlock ) {
		if ( isAccelerating ) {
			_AddProgressForTypes( 1, QuestType.HitBumpWithGas );
		}
		if ( throughEmptyBlock ) {
			_AddProgressForTypes( 1, QuestType.PassBumpEmptyBlock );
		}
	}
	public void UsedSecondChance() {
		_AddProgressForTypes( 1, QuestType.UseSecondChance );
	}
	public void StopBehindRedLight() {
		_AddProgressForTypes( 1, QuestType.StopAtRedLight, QuestType.StopAtRedLightOneGame );
	}
	public void PassedRedLight() {
		_AddProgressForTypes( 1, QuestType.PassRedLight );
	}
	public void Jumped() {
		_AddProgressForTypes( 1, QuestType.Jump, QuestType.JumpOneGame );
	}
	public void Fixed( Consumables part ) {
		_AddProgressForTypes( 1, QuestType.FixYourCar );
		_AddProgressForTypesConsideringParameter( 1, QuestType.FixSpecificPart, new ParameterCondition( 1, MatchingOperators.EqualTo, (int)part ) );
	}
	public void GotTicket() {
		_AddProgressForTypes( 1, QuestType.GetTickets, QuestType.GetTicketsOneGame );
	}
	public void FleePolice() {
		_AddProgressForTypes( 1, QuestType.FleePolice );
	}
	public void GereftanPolice() {
		_AddProgressForTypes( 1, QuestType.GereftanPolice );
	}

	void _HitCone() {
		_AddProgressForTypes( 1, QuestType.HitCone, QuestType.HitConeOneGame );
	}
	public void PayTheBegger() {
		_AddProgressForTypes( 1, QuestType.PayTheBegger );
	}
	public void ScaredPeople( PassengerType type ) {
		_AddProgressForTypes( 1, QuestType.ScarePeople, QuestType.ScarePeopleOneGame );
	}
	public void HadFlatTyre() {
		_AddProgressForTypes( 1, QuestType.HaveFlatTyre );
	}
	public void GameStarted() {
		_AddProgressForTypes( 1, QuestType.PlayGames );
	}
	public void GameFinished() {
		// One-game quests are reset before saving, so their in-game progress is not persisted.
		ResetProgressForOneGameTypes();
		Save();
	}

	public bool HasCompletedQuest() {
		for ( int i = 0; i < 3; i++ ) {
			if ( this[i].Finished == true ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// For each finished slot, walks maxQuestIndex forward and wraps at the end. It skips indexes
	/// that are already active, BuySomething quests, unavailable quests, and quests sharing a
	/// family with another unfinished active quest. i-- retries the same slot with the next index.
	/// A chosen quest is Reset before use, and the slots are saved if any changed.
	/// </summary>
	public void MakeNewQuests() {
		bool atLeastOneQuestFinished = false;
		for ( int i = 0; i < 3; i++ ) {
			if ( this[i].Finished ) {
				atLeastOneQuestFinished = true;
				maxQuestIndex++;
				if ( maxQuestIndex >= realQuests.Length ) {
					maxQuestIndex = 0;
				}
				if ( IsQuestActive( maxQuestIndex ) ) {
					i--;
				} else if ( realQuests[maxQuestIndex].type == QuestType.BuySomething ) {
					i--;
				} else if ( settings.IsNotAvailable[(int)realQuests[maxQuestIndex].type] || realQuests[maxQuestIndex].isNotAvailable ) {
					i--;
				} else {
					bool continueWhileLoop = false;
					for ( int j = 0; j < 3; j++ ) {
						if ( j != i ) {
							if ( this[j].Finished == false && Quest.IsThisQuestsFromAFamily( realQuests[maxQuestIndex].type, this[j].type ) ) {
								continueWhileLoop = true;
								break;
							}
						}
					}
					if ( continueWhileLoop ) {
						i--;
					} else {
						currentQuestIndexes[i] = maxQuestIndex;
						this[i].Reset();
					}
				}
			}
		}
		if ( atLeastOneQuestFinished ) {
			Save();
		}
	}
	public bool IsQuestActive( int questIndex ) {
		for ( int i = 0; i < 3; i++ ) {
			if ( currentQuestIndexes[i] == questIndex ) {
				return true;
			}
		}
		return false;
	}
	public bool IsThisTyppeOfQuestActiveNow( QuestType t ) {
		for ( int i = 0; i < 3; i++ ) {
			if ( realQuests[currentQuestIndexes[i]].type == t ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The translator fills placeholders first, then string.Format applies param[0] to whatever
	/// remains.
	/// </summary>
	public string GetQuestDescText( Quest quest ) {
		string text = translator.GetQuestDescText( quest, settings );
		return string.Format( text, quest.param[0] );
	}

}

/// <summary>
/// One check for _AddProgressForTypesConsideringParameter: quest.param[paramIndex] compared with
/// paramValue using matchCondition.
/// </summary>
public struct ParameterCondition {
	public int paramIndex;
	public MatchingOperators matchCondition;
	public int paramValue;

	public ParameterCondition( int paramIndex, MatchingOperators matchCondition, int paramValue ) {
		this.paramIndex = paramIndex;
		this.matchCondition = matchCondition;
		this.paramValue = paramValue;
	}
}
