/*
 * Drives a test car through a per-frame state machine held in CurrentCarState, with speed kept in
 * the body Animator's "Speed" parameter so animation and movement read the same value. Space
 * starts and accelerates the car. The transform moves forward only while Moving or Braking, and
 * the wheels spin whenever Speed is positive.
 */
using UnityEngine;

public class ControlCarTest : MonoBehaviour
{
  public Animator BodyAnimator;
  public Transform MyTransform;
  public Transform[] MyWheel;
	/// <summary>
	/// Editor context-menu helper that turns off shadow casting, shadow receiving, light probes and
	/// reflection probes on every child Renderer.
	/// </summary>
	[ContextMenu("FixRenderers")]
	public void FixRenderers(){
		Renderer[] rendererList = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rendererList.Length; i++) {
			Renderer r=rendererList[i];
			r.receiveShadows = false;
			r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			r.useLightProbes = false;
			r.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		}
	}
  public float MinSpeed;
  public float MaxSpeed;
  public CarStatea CurrentCarState;
  public bool SpeedUpButtonOn;

  /// <summary>
  /// Speed is backed by the Animator rather than a field, so BodyAnimator must be assigned before
  /// Start runs.
  /// </summary>
  public float Speed
  {
    get
    {
      return BodyAnimator.GetFloat("Speed");
    }
    set
    {
      BodyAnimator.SetFloat("Speed", value);
    }
  }

  void Start()
  {
    Speed = 0;
    CurrentCarState = CarStatea.Off;
  }

  void Update()
  {
    if (Speed > 0)
    {
      // Each wheel turns about its local x axis by Speed * 50 degrees per second.
      for (int i = 0; i < MyWheel.Length; i++)
      {
        MyWheel[i].Rotate(Speed * Time.deltaTime * 50, 0, 0);
      }
    }

    switch (CurrentCarState)
    {
      case CarStatea.Off:
        if (Debug.isDebugBuild)
        {
          if (Input.GetKey(KeyCode.Space))
          {
            CurrentCarState = CarStatea.Starting;
          }
        }
        // The speed steps here and below are fixed per frame, not scaled by Time.deltaTime, so
        // coasting to 0 takes Speed / 0.01 frames.
        if (Speed - 0.01f > 0)
        {
          Speed -= 0.01f;
        }
        else
        {
          Speed = 0;
        }
        break;
      case CarStatea.Starting:
        if (Debug.isDebugBuild)
        {
          if (Input.GetKey(KeyCode.Space))
          {
            Speed += 0.01f;
            BodyAnimator.SetBool("Start", true);
          }
          else if (Input.GetKeyUp(KeyCode.Space))
          {
            if (Speed < MinSpeed)
            {
              CurrentCarState = CarStatea.Off;
              BodyAnimator.SetBool("Start", false);
            }
          }
        }
        // This is checked every frame, even outside debug builds, so once Speed exceeds MinSpeed
        // the car switches to Moving and the start animation ends.
        if (Speed > MinSpeed)
        {
          CurrentCarState = CarStatea.Moving;
          BodyAnimator.SetBool("Start", false);
        }
        break;
      case CarStatea.Idle:
        break;
      case CarStatea.Moving:
        MyTransform.Translate(0, 0, Speed * Time.deltaTime);
        if (Input.GetKey(KeyCode.Space))
        {
          // Example: MaxSpeed 5 and Speed 4.97 give 5.03, which is not below 5, so Speed clamps to
          // 5 and SpeedUp turns off.
          if (Speed + 0.06f < MaxSpeed)
          {
            Speed += 0.06f;
            BodyAnimator.SetBool("SpeedUp", true);
          }
          else
          {
            Speed = MaxSpeed;
            BodyAnimator.SetBool("SpeedUp", false);
          }
        }
        else
        {
          BodyAnimator.SetBool("SpeedUp", false);
          if (Speed - 0.06f > MinSpeed)
          {
            Speed -= 0.06f;
          }
          else
          {
            Speed = MinSpeed;
          }
        }
        break;
      case CarStatea.Braking:
        MyTransform.Translate(0, 0, Speed * Time.deltaTime);
        BodyAnimator.SetBool("Brake", true);
        if (Speed - 0.1f > 0)
        {
          Speed -= 0.1f;
        }
        else
        {
          Speed = 0;
        }
        if (Input.GetKeyUp(KeyCode.LeftAlt))
        {
          BodyAnimator.SetBool("Brake", false);
          CurrentCarState = CarStatea.Moving;
        }
        break;
      default:
        break;
    }
  }
}
