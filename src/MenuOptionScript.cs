/*
 * The option page of the classic menu: sound, music and dialog volumes (through
 * SettingsInformation) and the graphic level (through MainManager.ChangeQualitySetting).
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptionScript : MonoBehaviour
{
    public GameObject MyGameObject;
    public Slider MusicSlider, SFXSlider, DialogSlider;

    /// <summary>
    /// Show copies the three stored volumes into the sliders before activating the page, so the
    /// page opens at the saved values rather than at whatever the sliders held when it was last
    /// closed.
    /// </summary>
    public void Show()
    {
        MusicSlider.value = SettingsInformation.Instance.MusicVolume;
        SFXSlider.value = SettingsInformation.Instance.SfxVolume;
        DialogSlider.value = SettingsInformation.Instance.DialogVolume;
        MyGameObject.SetActive(true);
    }

    /// <summary>
    /// Slider callbacks write the slider's value straight back with no range check, so the slider's
    /// own minimum and maximum bound what gets stored.
    /// </summary>
    public void OnMusicChange()
    {
        SettingsInformation.Instance.MusicVolume = MusicSlider.value;
    }

    public void OnSFXChange()
    {
        SettingsInformation.Instance.SfxVolume = SFXSlider.value;
    }

    public void OnDialogChange()
    {
        SettingsInformation.Instance.DialogVolume = DialogSlider.value;
    }

    /// <summary>
    /// n is passed on unchanged, and ChangeQualitySetting decides what it means.
    /// </summary>
    public void OnGraphicClick(int n)
    {
        MainManager.Instance.ChangeQualitySetting(n);
    }

    public void OnCloseClick()
    {
        MyGameObject.SetActive(false);
    }
}
