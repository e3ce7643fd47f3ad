/*
 * Holds a mesh with copies of its vertices and normals. Callers edit the arrays, then Update
 * writes both back to the mesh.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/MeshContainer")]
	public class MeshContainer 
	{
		public Mesh mesh;
		public Vector3[] vertices;
		public Vector3[] normals;

		public MeshContainer(Mesh m)
		{
			mesh = m;
			vertices = m.vertices;
			normals = m.normals;
		}

		public void Update()
		{
			mesh.vertices = vertices;
			mesh.normals = normals;
		}
	}
}
