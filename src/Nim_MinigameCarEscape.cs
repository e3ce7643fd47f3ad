/*
 * Moves an object along the z axis at a fixed speed during a chase, keeps it no more than
 * MaxDistance behind the player's car, and reports the gap every frame. Active places and shows
 * the object and sets its speed from the car's speed range, but the object stays still until
 * StartPersuit is called. Deactive only hides it. Subscribers to OnChangePosEvent receive the
 * absolute z gap and whether the object is ahead of the car.
 */
using UnityEngine;

public class Nim_MinigameCarEscape : MonoBehaviour {

    /// <summary>
    /// forward is true when this object's z is greater than the car's z, and false when the two are
    /// equal or the object is behind.
    /// </summary>
    public delegate void OnChangePos(float distance, bool forward);
    public event OnChangePos OnChangePosEvent;

    public GameObject MyGameObject;
    public Transform MyTransform;

    public float MaxDistance;

    private bool Persuiting = false;

    private float Speed;


    private void CheckDistance()
    {
        float distance = Mathf.Abs(CarControler.Instance.CarTransform.position.z - MyTransform.position.z);

        bool forward = ((CarControler.Instance.CarTransform.position.z) < (MyTransform.position.z)) ? true : false;

        if (OnChangePosEvent != null)
        {
            OnChangePosEvent(distance,forward);
        }
    }

    public void Active(Vector3 pos)
    {
        MyGameObject.SetActive(true);
        // Speed is the sum of the car's limits divided by 1.8, which is a little above their
        // average: MaxSpeed 90 and MinSpeed 30 give 120 / 1.8 ≈ 66.7 instead of 60.
        Speed = (CarControler.Instance.MaxSpeed + CarControler.Instance.MinSpeed) / 1.8f;
        MyTransform.position = pos;
        // Re-activating stops any running chase, so StartPersuit must be called again after every
        // Active.
        Persuiting = false;
    }

    public void StartPersuit()
    {
        Persuiting = true;
    }

    void Update()
    {
        if(Persuiting)
        {

            float distance = Mathf.Abs(CarControler.Instance.CarTransform.position.z - MyTransform.position.z);

            // When the gap exceeds MaxDistance and the object is behind, it is snapped to exactly
            // MaxDistance behind the car. An object that is too far ahead is left where it is.
            if(distance > MaxDistance)
            {
                if (MyTransform.position.z < CarControler.Instance.CarTransform.position.z)
                {
                    Vector3 pos = MyTransform.position;
                    pos.z = CarControler.Instance.CarTransform.position.z - MaxDistance;
                    MyTransform.position = pos;
                }
            }

            // Translate moves in the object's local space, so the chase follows the object's own z
            // axis.
            MyTransform.Translate(0, 0, Time.deltaTime * Speed);

            // The event is raised after the move, so subscribers see this frame's final position.
            CheckDistance();
        }
    }

    public void Deactive()
    {
        MyGameObject.SetActive(false);
    }
}
