/*
 * Drives a HUD preview of the road section ahead. It shows either a traffic-board panel or, on
 * crossroads, a traffic-light panel, each opened and closed through an Animator "Show" bool, and
 * sends a border tint to BorderColorSystem. ShowTrafficBoard caches CoreManager's current section.
 * Update then watches for that section to change so it can hide the matching panel, and on a
 * crossroad it mirrors the chunk's live light state. Start places the preview camera according to
 * the screen aspect.
 */
using UnityEngine;

public class HUDSectionPreview : MonoBehaviour
{
	public EnvironmentAdmin.Section CurrentSection;
	public Animator BoardAnimator;
	public Animator LightAniamator;
	public Animator MileAnimator;
	public Material MyMaterial;

	[System.Serializable]
	public class TreafficBoard {
		public string name;
		public TrafficBoardType type;
		public Texture texture;
		public GameObject Object;
	}



	[System.Serializable]
	public class BordersColor {
		public TrafficBoardType Type;
		public Color Color;
	}

	public BordersColor[] BorderColors;

	public TrafficLightState ThisTrafficLight;

	public float minX;
	public float maxX;
	public Transform CameraTransfrom;

	[ContextMenu ("SetNames")]
	public void SetName ()
	{
		for (int i = 0; i < MyTrafficBoards.Length; i++)
		{
			if(string.IsNullOrEmpty (MyTrafficBoards[i].name))
			{
				MyTrafficBoards[i].name = MyTrafficBoards[i].type.ToString ();
			}
		}
	}

	public TreafficBoard[] MyTrafficBoards;

	void Start ()
	{
		float aspect = (float)Screen.width / (float)Screen.height;

		// Maps the screen aspect onto a 0..1 blend, which Mathf.Lerp clamps. For 16:9, 1.778 gives
		// (1.778-1.23)/1.85 ≈ 0.30, so x ends up 30% of the way from minX to maxX. Any aspect of
		// 1.23 or less gives minX, and any of about 3.08 or more gives maxX.
		aspect = (aspect - 1.23f) / 1.85f;

		Vector3 pos = CameraTransfrom.localPosition;

		pos.x = Mathf.Lerp (minX, maxX, aspect);

		CameraTransfrom.localPosition = pos;
	}


	void Update ()
	{
		// The cached section's type decides which animator gets closed. CurrentSection is not
		// reassigned here, so this keeps running each frame until ShowTrafficBoard or
		// ShowTrafficLight stores the new section.
		if(CoreManager.Instance.CurrentSection != CurrentSection)
		{
			HideTrafficBoard (CurrentSection);
		}

		// Acts only on a change of light. SetTrafficLightState stores the new state in
		// ThisTrafficLight, so this branch fires once per change, not every frame.
		if(CurrentSection.Chunk != null && CurrentSection.Type == SectionType.CrossRoad && ThisTrafficLight != CurrentSection.Chunk.MyCurrentTrafficLightState)
		{
			SetTrafficLightState (CurrentSection.Chunk.MyCurrentTrafficLightState);
			BorderColorSystem.Instance.Show (CurrentSection.Chunk.MyCurrentTrafficLightState);
		}
	}

	public void SetTrafficLightState (TrafficLightState s)
	{
		
		ThisTrafficLight = s;
		// Animator "State" is 1 for green, 2 for yellow and 3 for red. Any other value is still
		// stored in ThisTrafficLight but leaves the animator untouched.
		switch (ThisTrafficLight)
		{
		case TrafficLightState.Green:
			LightAniamator.SetInteger ("State",1);
			break;
		case TrafficLightState.Yellow:
			LightAniamator.SetInteger ("State",2);
			break;
		case TrafficLightState.Red:
			LightAniamator.SetInteger ("State",3);
			break;
		default:
			break;
		}
	}

	public void ShowTrafficLight (EnvironmentAdmin.Section section)
	{
		CurrentSection = section;
	}

	public void ShowTrafficBoard (TrafficBoardType type)
	{
		// The crossroad path reads Chunk from CoreManager's current section without a null check.
		// It opens the mile/light panel and closes the board panel.
		if(type == TrafficBoardType.CrossRoad)
		{
			CurrentSection = CoreManager.Instance.CurrentSection;
			SetTrafficLightState (CurrentSection.Chunk.MyCurrentTrafficLightState);
			BorderColorSystem.Instance.Show (CurrentSection.Chunk.MyCurrentTrafficLightState);

			MileAnimator.SetBool ("Show",true);
			BoardAnimator.SetBool ("Show",false);
		}
		else
		{
			CurrentSection = CoreManager.Instance.CurrentSection;
			// Activates every board whose type matches and deactivates the rest. If no type
			// matches, every board is hidden and no border colour is sent, but the board panel
			// still animates in.
			for (int i = 0; i < MyTrafficBoards.Length; i++)
			{
				if(MyTrafficBoards[i].type == type)
				{
					MyTrafficBoards[i].Object.SetActive (true);
					BorderColorSystem.Instance.Show (GetColor (MyTrafficBoards[i].type));
				}
				else
				{
					MyTrafficBoards[i].Object.SetActive (false);
				}

			}
			BoardAnimator.SetBool ("Show",true);
			MileAnimator.SetBool ("Show",false);
		}
	}

	public Color GetColor (TrafficBoardType c)
	{
		// The first entry with a matching type wins, and white is returned when none matches.
		for (int i = 0; i < BorderColors.Length; i++)
		{
			if(BorderColors[i].Type == c)
			{
				return BorderColors [i].Color;
			}
		}

		return Color.white;
	}

	public void HideTrafficBoard (EnvironmentAdmin.Section s)
	{
		if(s.Type == SectionType.CrossRoad)
		{
			MileAnimator.SetBool ("Show",false);
		}
		else
		{
			
			BoardAnimator.SetBool ("Show",false);
		}
		BorderColorSystem.Instance.Hide ();
	}
}
