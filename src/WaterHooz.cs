/*
 * Scrolls the water texture vertically by speed every frame.
 */
using UnityEngine;

public class WaterHooz : MonoBehaviour 
{
	public Material WaterMaterial;
	public float speed;

	void Update () 
	{
		Vector2 offset = WaterMaterial.mainTextureOffset;
		offset.y += speed;
		WaterMaterial.mainTextureOffset = offset;
	}
}
