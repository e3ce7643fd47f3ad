/*
 * Emits exhaust puffs from a pool of Smoke objects. In the map scene, Start fills the pool with 20
 * hidden instances of p. ChangeExhaustState sets the puff interval, puff limit and animation speed
 * for each engine state. Update shows the next hidden puff at the exhaust whenever the interval
 * has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ExhaustScript : MonoBehaviour
{

    public ExhaustCarStat CurrentState;

    public ExhaustHealthCarState CurrentHealthState;

    public float SpeedMakeSmoke;

    public int CreateLimit;

    private float _lastCreateTime;

    private bool _deactiveAll;

    private int _createCounter = 1;

    public Smoke[] MySmokes;
    public Animator[] MySmokesAnimator;

    public List<GameObject> s;

    public GameObject p;

    public float SpeedAnimation;

    void Start()
    {
        if (SceneLoader.Instance.CurrentScene == Scenes.Map)
        {

            MySmokes = new Smoke[20];
            for (int i = 0; i < 20; i++)
            {
                MySmokes[i] = (Instantiate(p) as GameObject).GetComponent<Smoke>();
                // Falls back to the component's own transform and GameObject when MyTransform is
                // not assigned.
                if (MySmokes[i].MyTransform != null)
                {
                    MySmokes[i].MyTransform.position = transform.position;

                    MySmokes[i].MyGameObject.SetActive(false);
                }
                else
                {
                    MySmokes[i].transform.position = transform.position;
                    MySmokes[i].gameObject.SetActive(false);
                }
            }

        }

    }

    public void ChangeExhaustState(ExhaustCarStat c)
    {
        // Resets the counter and timer, so the first puff of a new state waits one full interval.
        _createCounter = 1;
        _lastCreateTime = Time.time;
        switch (c)
        {
            case ExhaustCarStat.Off:
                CurrentState = ExhaustCarStat.Off;
                SpeedMakeSmoke = 0f;
                CreateLimit = 0;
                SpeedAnimation = 0f;
                break;
            case ExhaustCarStat.Starting:
                CurrentState = ExhaustCarStat.Starting;
                SpeedMakeSmoke = 0.3f;
                CreateLimit = 4;
                SpeedAnimation = 1f;
                break;
            case ExhaustCarStat.Idle:
                CurrentState = ExhaustCarStat.Idle;
                // No SpeedAnimation is set for Idle here because Update overwrites Idle's values
                // every frame from the car's speed.
                SpeedMakeSmoke = 0.5f;
                CreateLimit = 10;
                break;
			case ExhaustCarStat.SpeedUp:
                CurrentState = ExhaustCarStat.SpeedUp;
                SpeedMakeSmoke = 0.05f;
                CreateLimit = 40;
                SpeedAnimation = 2.1f;
                break;
            default:
                break;
        }

    }
	
    void Update()
    {
        
        if (CurrentState != ExhaustCarStat.Off)
        {
            _deactiveAll = false;
            if (CurrentState == ExhaustCarStat.Idle)
            {
                // Idle puffs every 1.0 s while the car stands still and every 0.7 s while it
                // moves.
                if (CarControler.Instance.Speed == 0)
                {
                    SpeedMakeSmoke = 1.0f;
                    CreateLimit = 10;
                    SpeedAnimation = 0.8f;
                }
                else
                {
                    SpeedMakeSmoke = 0.7f;
                    CreateLimit = 10;
                    SpeedAnimation = 0.8f;
                }
            }
            // Only the Starting state advances _createCounter. Starting therefore stops after 4
            // puffs 0.3 s apart, while Idle and SpeedUp keep puffing for as long as the state
            // lasts.
            if (Time.time - _lastCreateTime > SpeedMakeSmoke && _createCounter <= CreateLimit)
            {
                if (CurrentState == ExhaustCarStat.Starting)
                    _createCounter++;
                _lastCreateTime = Time.time;
                // Takes the first hidden puff; when every pooled puff is already shown, this
                // interval's puff is skipped.
                for (int i = 0; i < MySmokes.Length; i++)
                {
                    if (!MySmokes[i].MyGameObject.activeSelf)
                    {
                        MySmokes[i].transform.position = transform.position;
                        MySmokes[i].MyGameObject.SetActive(true);
                        MySmokes[i].MyAnimator.SetFloat("Speed", SpeedAnimation);
                        break;
                    }
                }
            }
        }
        else
        {
        }

    }
    IEnumerator WaitForDeactive(float t, int i)
    {
        yield return new WaitForSeconds(t);
        MySmokes[i].MyGameObject.SetActive(false);

    }

}
