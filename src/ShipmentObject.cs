/*
 * A rider's parcel that the driver fetches from the roadside: its object, the transform placed
 * beside the road, the point the screen marker follows, and the renderer whose visibility hides
 * that marker.
 */
using UnityEngine;

[System.Serializable]
public class ShipmentObject
{
	public GameObject Object;
	public Transform Transfrom;
	public Transform UpTransform;
	public Renderer Renderer;
}
