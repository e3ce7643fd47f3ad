/*
 * Receives the Dgad video result (OnVideoResultListener in Dgad.cs) and passes it to
 * InterestialAdManager.
 */
using UnityEngine;

public class DgAdHelper : MonoBehaviour
{
    static DgAdHelper _refrence = null;
    public static DgAdHelper Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    public void Done()
    {
        InterestialAdManager.Instance.DgadResult(AdShowResult.Showed);
    }

    public void Failed()
    {
        InterestialAdManager.Instance.DgadResult(AdShowResult.Failed);
    }

    public void CancelledByUser()
    {
        InterestialAdManager.Instance.DgadResult(AdShowResult.CancelledByUser);
    }
}
