/*
 * Scrolls a credits panel upward at a fixed speed each frame and jumps it back to startY when it
 * reaches endY. OnEnable also puts it at startY. DragStarted and DragEnded pause and resume the
 * automatic scroll.
 */
using UnityEngine;

public class CreditsWindow : MonoBehaviour {
	public GameObject myGameObject;
	public RectTransform contentTransform;
	public float startY,endY,speed;
	
	bool isDragging = false;
	
	void Start(){
		Deactivate ();
	}
	public void Activate(){
		myGameObject.SetActive (true);
	}
	void OnEnable ()
	{
		contentTransform.anchoredPosition = new Vector2 (0, startY);
	}
	public void Deactivate(){
		myGameObject.SetActive (false);
	}
	void Update(){
		if (isDragging)
			return;
		Vector2 value = new Vector2 (0, speed * Time.deltaTime);
		contentTransform.anchoredPosition += value;

		// The check is done after the move, so with startY 0, endY 400 and speed 50 the panel
		// wraps after about 8 seconds.
		if (contentTransform.anchoredPosition.y >= endY) {
			contentTransform.anchoredPosition = new Vector2 (0, startY);
		}
	}

	public void DragStarted ()
	{
		isDragging = true;
	}

	public void DragEnded ()
	{
		isDragging = false;
	}
}
