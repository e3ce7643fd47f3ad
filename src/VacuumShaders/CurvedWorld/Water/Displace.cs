/*
 * Switches the global shader keywords for water vertex displacement to follow this component's
 * enabled state, in the editor as well as in play.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/Displace")]
	[RequireComponent(typeof(WaterBase))]
	[ExecuteInEditMode]
	public class Displace : MonoBehaviour 
	{
		/// <summary>
		/// Sets the keyword pair once at load to match whether the component starts enabled or
		/// disabled.
		/// </summary>
		public void Awake()
		{
			if(enabled)
				OnEnable();
			else
				OnDisable();
		}
		public void OnEnable()
		{
			Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
			Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
		}
		public void OnDisable()
		{
			Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
			Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
		}
	}
}
