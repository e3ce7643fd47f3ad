/*
 * Receives animation events from the menu camera: it starts or resets the bird animation and
 * switches the menu to the first page or to car selection when the matching animation ends.
 */
using UnityEngine;

public class CamAnimatorEvents : MonoBehaviour {

    public Animator BirdAnimator;
    public void FlyBird() {
        BirdAnimator.SetTrigger("Fly");
    }

    public void RefreshBird()
    {
        BirdAnimator.SetTrigger("Refresh");

    }


    public void On_EndAnimationIdle()
    {
        MenuScene.Instance.ActiveChunk(UIPanel.FirstPage);
    }

    public void On_EndAnimationGoToGarag()
    {
        MenuScene.Instance.ActiveChunk(UIPanel.SelectCar);
    }


}
