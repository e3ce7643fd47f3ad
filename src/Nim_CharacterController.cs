/*
 * Moves a character left and right within limits from arrow keys or scripted walks to a target x,
 * and sinks it at the end of a sequence. Each Update reads input into the PlayerGoingRight/Left
 * flags, moves by them, checks whether a scripted walk has arrived, then handles sinking. Position
 * changes go out through OnChangeXPosition.
 */
using System;
using UnityEngine;

public class Nim_CharacterController : MonoBehaviour
{
	public Transform MyTrasnform;
	public float RightLimit;
	public float LeftLimit;
	public float Speed;
	public Animator MyAnimator;
    public Material MyMaterial;


    public bool PlayerGoingRight;
    public bool PlayerGoingLeft;


 

    bool cinematicMove;
    float cinematicPosX;
    bool cinematicGoRight;
    Action cinematicEnd;

    public bool GoingDown;

    public event Action<float> OnChangeXPosition;

    /// <summary>
    /// Applies the texture of the cloth selected by DataBase.CurrentClothId.
    /// </summary>
    public void RefreshMaterialTexture()
    {
        MyMaterial.SetTexture("_MainTex", DataBase.Instance.Clothes[DataBase.Instance.CurrentClothId].MainTexture);
    }
    public void RefreshMaterialTexture(int index)
    {
        MyMaterial.SetTexture("_MainTex", DataBase.Instance.Clothes[index].MainTexture);
    }
    // Use this for initialization
    void Start()
    {
        RefreshXPosition();
        RefreshMaterialTexture();
    }

    // Update is called once per frame
    public void Update()
    {
        // Q and S start scripted walks to x 4 and -4.
        if (Input.GetKeyDown(KeyCode.Q))
        {
			GoToPosition(4,()=>{Debug.Log("End");});
        }
        if(Input.GetKeyDown(KeyCode.S))
        {
           GoToPosition(-4, () => { Debug.Log("End"); });
        }


        // Key release clears a direction only outside a scripted walk, so the walk keeps moving
        // the character.
        if (Input.GetKeyUp(KeyCode.RightArrow) && !cinematicMove)
            StopMoveRight();
        if (Input.GetKeyUp(KeyCode.LeftArrow) && !cinematicMove)
            StopMoveLeft();
        if (Input.GetKey(KeyCode.RightArrow))
        {
            GoRight();
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            GoLeft();
        }
        else
        {
            // This can be overridden later in the same frame when a direction flag is still set.
            MyAnimator.SetBool("Walk", false);
        }


        // Right is checked first, so it wins if both flags are set. A step that would pass a limit
        // is skipped, but the position event still fires.
        if (PlayerGoingRight)
        {
			if(MyTrasnform.position.x + Speed * Time.deltaTime <= RightLimit)
			{
				MyTrasnform.Translate (Speed * Time.deltaTime, 0f, 0f);
				MyTrasnform.localScale = new Vector3 (1, 1, 1);
				MyAnimator.SetBool ("Walk", true);
			}
            RefreshXPosition();
        }
        else if (PlayerGoingLeft)
        {
			if(MyTrasnform.position.x - Speed * Time.deltaTime >= LeftLimit)
			{
				MyTrasnform.localScale = new Vector3 (-1, 1, 1);
				MyTrasnform.Translate (-Speed * Time.deltaTime, 0f, 0f);
				MyAnimator.SetBool ("Walk", true);
			}
            RefreshXPosition();
        }
        else
        {
            MyAnimator.SetBool("Walk", false);
        }

        // Arrival is checked after this frame's step. Example: from x 1, GoToPosition(4) walks
        // right until x reaches 4, then stops and calls the callback.
        if(cinematicMove)
        {
            if(cinematicGoRight)
            {
                if (MyTrasnform.position.x >= cinematicPosX)
                {
                    StopMoveRight();
                    cinematicMove = false;
                    cinematicEnd();
                }
            }
            else
            {
                if (MyTrasnform.position.x <= cinematicPosX)
                {
                    StopMoveLeft();
                    cinematicMove = false;
                    cinematicEnd();
                }
            }
        }


        // Translate moves along the local z axis while the check reads world y; at y -1 or below
        // it stops and tells Nim_MainMenuManager.
        if (GoingDown)
        {
            if (MyTrasnform.position.y > -1)
            {
                MyTrasnform.Translate(0f, 0f, -Speed * Time.deltaTime*2);
            }
            else
            {
                GoingDown = false;
                Nim_MainMenuManager.Instance.EndGoingDownCharacterAndCarGo();
            }
        }

    }



    public void StopMoveRight()
    {
        PlayerGoingRight = false;
    }
    public void StopMoveLeft()
    {
        PlayerGoingLeft = false;
    }

    public void GoRight()
    {
        if (cinematicMove)
            return;
        PlayerGoingRight = true;
    }
    public void GoLeft()
    {
        if (cinematicMove)
            return;
        PlayerGoingLeft = true;
    }

    /// <summary>
    /// At exactly x the left branch is taken, so the walk ends after one step.
    /// </summary>
    public void GoToPosition(float x, Action end)
    {
        Debug.Log("goto: " + x);
        cinematicMove = true;
        cinematicPosX = x;
        cinematicEnd = end;
        if (MyTrasnform.position.x < x)
        {
            cinematicGoRight = true;
            PlayerGoingRight = true;
        }
        else
        {
            cinematicGoRight = false;
            PlayerGoingLeft = true;
        }
    }


    void RefreshXPosition()
    {
        if (OnChangeXPosition != null)
            OnChangeXPosition(MyTrasnform.position.x);
    }
    /// <summary>
    /// Only logs each trigger's name.
    /// </summary>
    public void RefreshActiveTriggers(params Nim_AreaTrigger[] triggers)
    {
        for(int i=0;i<triggers.Length;i++)
        {
            Debug.Log(triggers[i].name);
        }
    }

    /// <summary>
    /// Faces left and clears both directions before sinking starts in Update.
    /// </summary>
    public void GoDown()
    {

        MyTrasnform.localScale = new Vector3(-1, 1, 1);
        PlayerGoingLeft = false;
        PlayerGoingRight = false;
        GoingDown = true;
    }

}
