/*
 * Keeps a pointer on the canvas aimed at the current shipment object G. Each frame it maps G to
 * canvas coordinates and clamps r inside the canvas. It moves r only on the side that matches
 * CurrentShipmentPlaces. The arrow shows only while the shipment object's renderer is not visible.
 */
using UnityEngine;

public class WorldToScreen : MonoBehaviour
{
	public Transform G;
	public RectTransform CanvasRect;
	public RectTransform r;
	public RectTransform ArrowUiRect;
	public GameObject MyArrowUiRectGameObject;
	public Camera MyCam;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		var viewportPosition = MyCam.WorldToViewportPoint(G.transform.position);
		// Viewport values from 0 to 1 become canvas units centred on zero: viewport x 0.75 on an
		// 800-wide canvas gives 600 - 400 = 200.
		var worldObject_ScreenPosition = new Vector2(
			((viewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
			((viewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

		//now you can set the position of the ui element
		worldObject_ScreenPosition.x = Mathf.Clamp(worldObject_ScreenPosition.x, (-CanvasRect.sizeDelta.x / 2) + (r.sizeDelta.x / 2), (CanvasRect.sizeDelta.x / 2) - (r.sizeDelta.x / 2));
		// Clamping keeps r fully inside the canvas: an 800-wide canvas and a 100-wide r allow x
		// from -350 to 350.
		worldObject_ScreenPosition.y = Mathf.Clamp(worldObject_ScreenPosition.y, (-CanvasRect.sizeDelta.y / 2) + (r.sizeDelta.y / 2), (CanvasRect.sizeDelta.y / 2) - (r.sizeDelta.y / 2));

		if (DriverController.Instance.CurrentShipmentPlaces == 1)
		{
			if(worldObject_ScreenPosition.x<0)
				r.anchoredPosition = worldObject_ScreenPosition;
			if (ArrowUiRect.localScale.x != -1)
			{
				Vector3 s = ArrowUiRect.localScale;
				s.x = -1;
				ArrowUiRect.localScale = s;
				
			}
		}
		else
		{
			if (worldObject_ScreenPosition.x > 0 )
				r.anchoredPosition = worldObject_ScreenPosition;

			if (ArrowUiRect.localScale.x != 1)
			{
				Vector3 s = ArrowUiRect.localScale;
				s.x = 1;
				ArrowUiRect.localScale = s;
			}
		}




		MyArrowUiRectGameObject.SetActive(!DriverController.Instance.MyShipmentObjecs[DriverController.Instance.CurrentShipmentObejct].Renderer.isVisible); 

	}
}
