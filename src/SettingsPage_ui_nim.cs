/*
 * Settings panel that copies the three volume sliders to and from SettingsInformation.Instance; it
 * hides itself on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPage_ui_nim : MonoBehaviour {

    public GameObject MyGameObject;
	public CreditsWindow Credits;
    public Slider MusicSlider, SFXSlider,DialogSlider;

	void Start () {
		OnCloseClick();
	}

    /// <summary>
    /// Refresh runs first so the sliders show the saved volumes before the panel appears.
    /// </summary>
    public void Active()
    {
        Refresh();
        MyGameObject.SetActive(true);
    }

    void Refresh()
    {
        MusicSlider.value = SettingsInformation.Instance.MusicVolume;                
        SFXSlider.value = SettingsInformation.Instance.SfxVolume;
        DialogSlider.value = SettingsInformation.Instance.DialogVolume;
    }

    /// <summary>
    /// Writes all three slider values back every time, so a change to any one slider also resaves
    /// the other two.
    /// </summary>
    public void OnChange()
    {
        SettingsInformation.Instance.MusicVolume = MusicSlider.value;
        SettingsInformation.Instance.SfxVolume = SFXSlider.value;
        SettingsInformation.Instance.DialogVolume = DialogSlider.value;
    }

    public void OnCloseClick()
    {
        MyGameObject.SetActive(false);
    }

	public void OnCredits()
	{
		Credits.Activate();
	}
}
