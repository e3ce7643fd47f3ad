/*
 * Gives a passer-by one random material, applied to every listed renderer. FixRenderers fills that
 * list from child renderers and leaves null slots for those named "Box", which SetMaterialMesh
 * skips.
 */
using UnityEngine;

public class PasserModel : MonoBehaviour 
{
	public Transform 		MyTransform;
	public AudioClip[]		Voices;
	public Material[]		MyMaterials;
	public Animator			MyAnimator;
	public MeshRenderer[]	_myMeshRenderer;
	public void SetMaterialMesh()
	{
		// With no materials the renderers keep what they have.
		if (MyMaterials.Length > 0) 
		{
			int index = UnityEngine.Random.Range (0, MyMaterials.Length);
			for (int i = 0; i < _myMeshRenderer.Length; i++) 
			{
				if (_myMeshRenderer [i] == null)
					continue;
				_myMeshRenderer [i].material = MyMaterials [index];
			}
		}
	}

	[ContextMenu("FixRenderers")]
	public void FixRenderers()
	{
		_myMeshRenderer = GetComponentsInChildren<MeshRenderer> ();
		for (int i = 0; i < _myMeshRenderer.Length; i++) 
		{
			if(_myMeshRenderer[i].name == "Box")
			{
				_myMeshRenderer [i] = null;
			}
		}
	}

}
