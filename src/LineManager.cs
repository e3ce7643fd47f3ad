/*
 * Holds the scene's lanes and the index of the current lane, which pooled objects receive on
 * activation.
 */
using UnityEngine;

public class LineManager : MonoBehaviour
{
	public  Line[] MyLine;
	public int CurrentLine = 0;
}
