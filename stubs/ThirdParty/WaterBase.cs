// Stand-in for Curved World's water component (VacuumShaders.CurvedWorld.Water.WaterBase): only the water
// material the other water scripts read.
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;
    }
}
