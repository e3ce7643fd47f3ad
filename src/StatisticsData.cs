/*
 * Keeps running player statistics, one SD entry per SDType. Each entry is saved through PlayerData
 * under SD- plus its name plus -SavedValue. Start loads the saved values into CurrentValue, and
 * AddSdValue adds to a value and then saves every entry.
 */
using UnityEngine;
using System;

public class StatisticsData : MonoBehaviour
{

		static StatisticsData _refrence = null;
		public static StatisticsData Instance{
				get{ return _refrence; }
		}
		void Awake(){
				_refrence = this;
		}
		void OnDisable() {
				Destroy( _refrence);
		}

		void Start()
		{
				LoadAll ();
		}

		[System.Serializable]
		public class SD{
				public string Name;
				public SDType MyType;
				public float CurrentValue;

				public float SavedValue{
						set{ PlayerData.SetFloat("SD-" +Name+"-SavedValue", value); }
						get{ return PlayerData.GetFloat("SD-" +Name+"-SavedValue", 0); }
				}

				public void Save()
				{
						SavedValue = CurrentValue;
				}

				public void Load()
				{
						CurrentValue = SavedValue;
				}
		}

		public enum SDType{
				PlayCount,
				JumpCount,
				TotalPlayTime,
				StartCount,
				AccidentCount,
				TotalDistance,
				PassengerPickUpCount,
				PassengerDropOffCount,
				TaxiFare,
				WatchAdVideo,
				}

		public SD[] MyStatistics;

		/// <summary>
		/// Builds one entry per SDType and relies on the enum values running 0, 1, 2 and on, so the
		/// cast index matches the type. Entry Names form the save keys, so renaming a type loses
		/// its saved value.
		/// </summary>
		[ContextMenu ("Initialize")]
		public void Init()
		{
				MyStatistics = new SD[Enum.GetValues(typeof(SDType)).Length];
				for (int i = 0; i < MyStatistics.Length; i++) {
						MyStatistics [i] = new SD ();
						Debug.Log ((SDType)i);
						MyStatistics [i].MyType = (SDType)i;
						MyStatistics [i].Name = MyStatistics [i].MyType.ToString ();
						
				}
		}




		/// <summary>
		/// Every entry with a matching type is increased, and the save then goes through Instance
		/// rather than this.
		/// </summary>
		public void AddSdValue(SDType type , float addValue)
		{
				for (int i = 0; i < MyStatistics.Length; i++) {
						if (MyStatistics [i].MyType == type)
								MyStatistics [i].CurrentValue += addValue;
				}
				Instance.SaveAll ();
		}

		public void LoadAll()
		{
				for (int i = 0; i < MyStatistics.Length; i++) {
						MyStatistics[i].Load();
				}
		}

		public void SaveAll()
		{
				for (int i = 0; i < MyStatistics.Length; i++) {
						MyStatistics[i].Save();
				}
		}

		/// <summary>
		/// Returns the last matching entry's current value, or 0 when no entry has that type.
		/// </summary>
		public float GetValue(SDType type)
		{
				float val = 0;
				for (int i = 0; i < MyStatistics.Length; i++) {
						if(type == MyStatistics[i].MyType)
								val =MyStatistics[i].CurrentValue;
				}
				return val;
		}

	
}
