/*
 * Each frame, copies the assigned light's forward direction into _WorldLightDir on the water's
 * shared material, so every renderer using that material gets the value.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/SpecularLighting")]
	[RequireComponent(typeof(WaterBase))]
	[ExecuteInEditMode]
	public class SpecularLighting : MonoBehaviour 
	{
		public Transform specularLight;

		WaterBase m_WaterBase;

		public void Start()
		{
			m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
		}
		public void Update()
		{
			// Fetched again here in case Start has not run or the cached reference is missing.
			if(!m_WaterBase)
				m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
			
			if(specularLight && m_WaterBase.sharedMaterial)
				m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
		}
	}
}
