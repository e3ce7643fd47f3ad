/*
 * Trigger that, once per enable, hands the player's CarControler the jump speed, the start z and
 * the z distance to the end point measured in Start; OnEnable re-arms it for the next pass.
 */
using UnityEngine;

public class JumpRoadArrows : EnvironmentObject
{
    public JumpRoad MyRoad;
    public Transform EndPosition2;
    public Transform StartPositon2;
    public float Distance;
    bool jumped;
    public float JumpSpeed = 20;
    bool CanJump = true;


    void OnEnable()
    {
        CanJump = true;
        jumped = false;
    }

    public void Start()
    {
        Distance = EndPosition2.position.z - StartPositon2.position.z;
    }

    public override void Interact()
    {
    }

    private void OnTriggerEnter(Collider c)
    {
        if (CanJump && c.tag == "Player")
        {
            c.GetComponent<CarControler>().EnterToJumpPos(JumpSpeed, StartPositon2.position.z,Distance);
            CanJump = false;
        }

    }


}
