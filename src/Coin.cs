/*
 * Collectible coin that detects pickup by polling the car's lane and z position each frame instead
 * of using physics triggers. Activate places it as a lane coin through the EnvironmentObject base,
 * while JumpCoinActive attaches it to a given parent as a jump coin. canUse makes each activation
 * award coins once. On pickup, Interact adds 5 coins and, for lane coins, removes the coin from
 * the environment's active list. Jump coins are handed back through EnvironmentAdmin when
 * deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coin : EnvironmentObject
{

    public Animator MyAnimator;

    public Collider MyCollider;
    public BoxCollider bx;

    public int id;

    public Vector3 DefultScale;
    public Vector3 DefualtPos;
    public Vector3 JumpScale;
    public Vector3 JumpPos;

    private bool jumpCoin = false;

    private bool canUse = false;


    public override void Activate(int lineNumber, float z, LineManager linemanager)
    {
        // Restores the trigger box to its default size and centre and clears the jump flag, so a
        // reused coin starts as a lane coin.
        MyCollider.enabled = true;
        bx.size = DefultScale;
        bx.center = DefualtPos;
        jumpCoin = false;
        canUse = true;
        base.Activate(lineNumber, z, linemanager);
    }
    public void JumpCoinActive(Transform parentT, Vector3 localPos, int line)
    {
        jumpCoin = true;
        MyCollider.enabled = true;
        canUse = true;

        // localPos is relative to parentT, so the coin moves with that parent; the lane is set
        // directly instead of through the base Activate.
        MyTransform.parent = parentT;
        MyTransform.localPosition = localPos;
        CurrentLineNumber = line;

        MyGameObject.SetActive(true);
    }

   

    public override void Interact()
    {
        if (!jumpCoin)
        {
            // Jump coins skip this removal, since JumpCoinActive does not add them to that list.
            CoreManager.Instance.MyEnvironmentAdmin.ActiveEnvironments.Remove(this);
        }
        CoreManager.Instance.AddCoin(5);
    }

    private void OnTriggerEnter(Collider c)
    {
    }
  

    public override void Deactive()
    {
        // Jump coins are handed back through EnvironmentAdmin before the base cleanup, with the
        // flag cleared first.
        if(jumpCoin)
        {
            jumpCoin = false;
            EnvironmentAdmin.Instance.DeactiveEnvirnmentObject(this);
        }
        base.Deactive();
    }

    public override bool CanDeactive(float p)
    {
        return base.CanDeactive(p);
    }
    // Update is called once per frame
    void Update()
    {

        if (canUse)
        {
            if (jumpCoin)
            {
                if (CurrentLineNumber == CarControler.Instance.MyLineController.CurrentLine)
                {
                    // Jump coins trigger in a 1-unit window: the car's z must be strictly between
                    // the coin's z and the coin's z + 1.
                    if (CarControler.Instance.CarTransform.position.z > MyTransform.position.z)
                        if (CarControler.Instance.CarTransform.position.z < MyTransform.position.z + 1)
                        {
                            CoinAudio.Instance.PlayCoinSound();

                            canUse = false;


                            // During a jump the coin is deactivated at once; otherwise it stays
                            // for the Take animation with its collider off.
                            if (CarControler.Instance.CurrentCarState == CarState.Jump)
                            {
                                Interact();
                                Deactive();
                            }
                            else
                            {
                                Interact();
                                MyCollider.enabled = false;
                                MyAnimator.SetTrigger("Take");
                            }
                        }
                }
            }
            else
            {
                if (CurrentLineNumber == CarControler.Instance.MyLineController.CurrentLine)
                {
                    // Lane coins use a wider window: for a coin at z 50, a car z strictly between
                    // 47 and 52 collects it.
                    if (CarControler.Instance.CarTransform.position.z > (MyTransform.position.z - 3))
                    {
                        if (CarControler.Instance.CarTransform.position.z < (MyTransform.position.z + 2))
                        {
                            CoinAudio.Instance.PlayCoinSound();
                            // Cleared before Interact, so later frames cannot collect the same
                            // coin again.
                            canUse = false;
                            Interact();
                            MyCollider.enabled = false;
                            MyAnimator.SetTrigger("Take");

                        }
                    }
                }

            }
        }
    }
}
