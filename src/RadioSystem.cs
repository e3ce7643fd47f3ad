/*
 * The radio programmes the car radio can play. Parts holds every radio part the game carries;
 * Initialize, called when title data arrives, fills each list with the parts that title data names
 * under the list's key ("RadioMusics", "RadioVoices", "EidRadioVoices": comma-separated part
 * names). A list whose key is missing is left as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadioSystem : MonoBehaviour
{
    static RadioSystem _refrence = null;
    public static RadioSystem Instance
    {
        get { return _refrence; }
    }

    public RadioPart[] Parts;

    public List<RadioPart> RadioMusics;
    public List<RadioPart> RadioVoices;
    public List<RadioPart> EidRadioVoices;

    void Awake()
    {
        _refrence = this;
    }

    public void Initialize()
    {
        FillFromTitleData("RadioMusics", RadioMusics);
        FillFromTitleData("RadioVoices", RadioVoices);
        FillFromTitleData("EidRadioVoices", EidRadioVoices);
    }

    void FillFromTitleData(string key, List<RadioPart> list)
    {
        string value;
        if (!UserManager.Instance.GetTitleDataResponseData.Data.TryGetValue(key, out value))
            return;
        list.Clear();
        string[] names = value.Split(',');
        for (int i = 0; i < names.Length; i++)
        {
            for (int j = 0; j < Parts.Length; j++)
            {
                if (Parts[j].name == names[i].Trim())
                {
                    list.Add(Parts[j]);
                    break;
                }
            }
        }
    }
}
