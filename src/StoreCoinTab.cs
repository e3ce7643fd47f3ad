/*
 * On each enable, scrolls back to the top and gives every part its index through Set.
 */
using UnityEngine;

public class StoreCoinTab : MonoBehaviour
{
	public RectTransform MyRectTransform;
	public CoinStorePart[] MyParts;

	void OnEnable()
	{
		Vector2 a= MyRectTransform.anchoredPosition;
		a.y = 0;
		MyRectTransform.anchoredPosition = a;
		for (int i = 0; i < MyParts.Length; i++) {
			MyParts[i].Set(i);
		}
	}
}
