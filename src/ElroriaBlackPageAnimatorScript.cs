/*
 * Forwards fade-animation events that mark the end of hiding or showing to the assigned
 * SceneLoader.
 */
using UnityEngine;

public class ElroriaBlackPageAnimatorScript : MonoBehaviour 
{

		public SceneLoader MyLoader;

		public void EndHiding()
		{
				MyLoader.DeactiveBlackPage ();
		}
		public void EndShowing()
		{
				MyLoader.EndShowing ();
		}
}
