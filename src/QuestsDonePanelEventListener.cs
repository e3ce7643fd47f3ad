/*
 * Relays panel animation events: AnimDone forwards the completed row, and HandIsDone reaches the
 * panel only on its second call.
 */
using UnityEngine;

public class QuestsDonePanelEventListener : MonoBehaviour 
{
	public QuestsDonePanel panel;

	private int doneCount;

	private void AnimDone (int line)
	{
		panel.LineDone (line);
	}

	private void HandIsDone ()
	{
		doneCount++;
		if(doneCount == 2)
		{
			panel.HandIsDone ();
		}
	}
}
