/*
 * Each frame resizes the box collider to the mesh's bounds with y and z swapped, so bounds (2, 1,
 * 4) give size (2, 4, 1).
 */
using UnityEngine;

public class FindMeshBound : MonoBehaviour
{
    public MeshFilter MyMeshFilter;
    public Mesh MyMesh;

    public BoxCollider MyCollider;
	// Update is called once per frame
	void Update ()
    {
        MyCollider.size= GetSizeCarCollider(MyMeshFilter);

    }
    public Vector3 GetSizeCarCollider(MeshFilter meshFilter)
    {
        Vector3 newMeshPos = meshFilter.mesh.bounds.size;

        float temp = newMeshPos.z;
        newMeshPos.z = newMeshPos.y;
        newMeshPos.y = temp;
        

        return (newMeshPos);
    }
}
