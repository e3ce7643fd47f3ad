/*
 * An egg placed in the lane that the player collects by driving into it. Activate resets Used and
 * picks a random sprite different from the previous one before the base setup runs. A Player
 * collider touching it records that sprite index with CoreManager, fires the animation and plays
 * the sound, once per activation. While the car is within 20 units along z, Update turns the egg
 * toward the camera every tenth frame.
 */
using System;
using UnityEngine;

public class EasterEgg : EnvironmentObject
{
    public Transform EggTransform;
    public SpriteRenderer MyRenderer;
    public AudioSource MyAduioClip;
    public Sprite[] EggSprites;
    public Animator MyAnimator;
    public bool Used = false;
    public override void Activate(int lineNumber, float z, LineManager linemanager)
    {
        Used = false;
		// Rerolls until the index differs from lastSprite, so EggSprites needs at least two
		// sprites for this loop to finish.
		while (true)
        {
            int newNumber = UnityEngine.Random.Range(0, EggSprites.Length);
            if (newNumber != lastSprite)
            {
                MyRenderer.sprite = EggSprites[newNumber];
                lastSprite = newNumber;
                break;
            }
        }
		base.Activate(lineNumber, z, linemanager);
    }

    /// <summary>
    /// Index of the sprite shown now, reported as the egg number on interaction; -1 before the
    /// first Activate.
    /// </summary>
    private int lastSprite = -1;
	public override void Interact()
    {
        Used = true;
		
        CoreManager.Instance.AddEasterNumber(lastSprite);
        MyAnimator.SetTrigger("Intract");
        MyAduioClip.Play();
    }

    void OnTriggerEnter(Collider c)
    {
        if (Used)
        {
            return;
        }
        if (c.tag == "Player")
        {
            Interact();
        }
    }

    private int frameCount = 0;
    void Update()
    {
        if (Mathf.Abs(MyTransform.position.z - CarControler.Instance.CarTransform.position.z) < 20)
        {
            frameCount++;

            if(frameCount % 10 == 0)
            EggTransform.LookAt(CoreManager.Instance.MyCameraSystem.CameraTransfrom);
        }
    }

}
