/*
 * Runs a small parking round in which the car drives forward at a random speed until Park is
 * called, and then an animator "Park" trigger takes over. Setting CurrentParkState is the one
 * place that switches the result text and the gameplay and game-over panels, so Start and Refresh
 * both go through it. Crash and Parked are not assigned in this class. Once either is set, Update
 * freezes the animator or leaves it as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkMiniGame : MonoBehaviour {
	private ParkState _currentParkState;
	public ParkState CurrentParkState{
		get{
			return _currentParkState;
		}
		set{
			_currentParkState = value;
			switch(_currentParkState){
			case ParkState.Idle:
				TextObj.SetActive(false);
				GamePlayPanel.SetActive(true);
				GameOverPanel.SetActive(false);
				break;
			case ParkState.GotoPark:
				TextObj.SetActive(false);
				GamePlayPanel.SetActive(false);
				GameOverPanel.SetActive(false);
				break;
			case ParkState.Crash:
				TextObj.SetActive(true);
				MyText.text = "Crash";
				GamePlayPanel.SetActive(false);
				GameOverPanel.SetActive(true);
				break;
			case ParkState.Parked:
				TextObj.SetActive(true);
				MyText.text = "Succes";
				GamePlayPanel.SetActive(false);
				GameOverPanel.SetActive(true);
				break;

			}


		}

	}
	public Transform MyTransform;
	public Animator MyAnimator;
	public GameObject AniamtorGameObject;
	public float Speed;
	public Vector3 StartPos;
	public GameObject TextObj;
	public Text MyText;
	public Image MyButton;
	public GameObject GamePlayPanel;
	public GameObject GameOverPanel;
	void Start () {
		StartPos = MyTransform.position;
		CurrentParkState = ParkState.Idle;
		// Random.Range with int arguments excludes the upper bound, so Speed is a whole number
		// from 2 to 9.
		Speed = Random.Range(2,10);
	}
	public void Refresh(){
		// Turning the animator object off and on around the position reset puts the animator back
		// in its start state, so a finished park animation does not carry over.
		AniamtorGameObject.SetActive(false);
		MyTransform.position = StartPos;
		CurrentParkState = ParkState.Idle;
		AniamtorGameObject.SetActive(true);
		Speed = Random.Range(2,10);
	}
	public void Park(){
		CurrentParkState = ParkState.GotoPark;
	}
	void Update () {
		switch(CurrentParkState){
		case ParkState.Idle:
			MyTransform.Translate(0,0,Speed * Time.deltaTime);
			MyAnimator.speed = 1;
			break;
		case ParkState.GotoPark:
			// The trigger is set again on every frame spent in GotoPark.
			MyAnimator.SetTrigger("Park");
			MyAnimator.speed = 1;
			break;
		case ParkState.Crash:
		 	// Zero animator speed holds the car in the pose it had when it crashed.
		 	MyAnimator.speed = 0;
			break;
		case ParkState.Parked:
		
			break;
		}
	}
}
