/*
 * Plays a voice clip once when the player's car comes within Distance of this object along z and
 * is in a lane on the same side as the object. The side is chosen by the sign of the object's x
 * position. Active re-arms the clip and shows the object; Deactive only hides it.
 */
using UnityEngine;

public class HajiFirouz : MonoBehaviour {

    public AudioClip[] Voices;

    public GameObject MyGameObject;
    public Transform MyTransform;
    public float Distance = 10;

    public void Active()
    {
        PlayedVoice = false;
        MyGameObject.SetActive(true);
    }
    public void Deactive()
    {
        MyGameObject.SetActive(false);
    }




    bool PlayedVoice = false;

    /// <summary>
    /// Objects at positive x match car lanes above 1; all others match lanes 0 or 1. For example, x
    /// = 3 with CurrentLine 2 returns true, and x = -3 with CurrentLine 2 returns false.
    /// </summary>
    public bool CarIsRightLine()
    {
        if (MyTransform.position.x > 0)
        {
            if (CarControler.Instance.MyLineController.CurrentLine > 1)
                return true;
        }
        else
        {
            if (CarControler.Instance.MyLineController.CurrentLine < 2)
                return true;
        }

        return false;
    }

    private void Update()
    {
        if (Mathf.Abs(CarControler.Instance.CarTransform.position.z - MyTransform.position.z) < Distance && CarIsRightLine() && !PlayedVoice)
        {
            PlayedVoice = true;
            AudioManager.Instance.Play(new AudioManager.AudioPart()
            {
                Clip = Voices,
                MaxWait = 1,
                Name = "HajiFirouzVoice"
            }, false);
        }
    }
}
