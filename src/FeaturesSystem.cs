/*
 * Keeps one set of feature flags per mode and exposes the instance whose Awake ran last through
 * Instance; GetCurrentFeatures returns the flags of the last layer whose Type equals CurrentMode,
 * or a new all-false set when none match.
 */
using UnityEngine;

public class FeaturesSystem : MonoBehaviour 
{

	[System.Serializable]
	public class Features
	{
		public bool EasterEgg;
		public bool DailyReward;
        public bool EidRadioDaySensitive;
        public bool HajiFirouz;
    }

	[System.Serializable]
	public class FeaturesLayer
	{
		[HideInInspector]
		public string Name;
		public ModesType Type;
        public Features MyFeatures;
	}


	public enum ModesType
	{
		Normal,
        Eid
	}

	public ModesType CurrentMode;
	public FeaturesLayer[] Modes;


	static FeaturesSystem _refrence = null;

	public static FeaturesSystem Instance
	{
		get {
			return _refrence;
		}
	}



	void Awake()
	{
		_refrence = this;
	}

	void OnDisable()
	{
		Destroy (_refrence);
	}

	void OnValidate()
	{
		for (int i = 0; i < Modes.Length; i++)
		{
			// Sets each layer's hidden Name to its Type, so inspector labels follow the enum.
			Modes[i].Name = Modes[i].Type.ToString();
		}
	}


	public Features GetCurrentFeatures()
	{
		Features FT = new Features();
		for (int i = 0; i < Modes.Length; i++)
		{
			if (Modes[i].Type == CurrentMode)
			{
				
				// With no break, a later layer with the same Type wins; the stored object is
				// returned, so changes to it change that layer.
				FT = Modes[i].MyFeatures;
			}
		}

		return FT;

	}




}
