/*
 * Shows and hides a coloured screen border through the animator's "Show" bool. The colour is
 * either given directly or picked from a traffic-light state. The last instance to run Awake is
 * reachable through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class BorderColorSystem : MonoBehaviour
{
    private static BorderColorSystem _refrence = null;
    public static BorderColorSystem Instance
    {
        get
        {
            return _refrence;
        }
    }
    public Image BorderImage;
    public Animator MyAnimator;
    void Awake()
    {
        _refrence = this;
    }
    void OnDisable()
    {
        // Destroys whichever component the static field holds, which is the most recently awakened
        // instance.
        Destroy(_refrence);
    }
    public void Show(Color C)
    {
        BorderImage.color = C;
        MyAnimator.SetBool("Show", true);
    }
    public void Show(TrafficLightState s)
    {
        switch (s)
        {
            case TrafficLightState.Green:
                BorderImage.color = Color.green;
                break;
            case TrafficLightState.Yellow:
                BorderImage.color = Color.yellow;
                break;
            case TrafficLightState.Red:
                BorderImage.color = Color.red;
                break;
            // For a state outside the three cases, the border keeps its previous colour but is
            // still shown.
            default:
                break;
        }
        MyAnimator.SetBool("Show", true);
    }
    public void Hide()
    {
        MyAnimator.SetBool("Show", false);
    }
}
