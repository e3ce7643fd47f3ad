/*
 * Touch handler that switches the menu scene to its first-page panel.
 */
using UnityEngine;

public class LogoPageScript : MonoBehaviour
{

	public void OnTouchClick ()
	{
		MenuScene.Instance.ChangePanel (UIPanel.FirstPage);
	}
}
