/*
 * Back returns to car selection; a map button stores environment Env[n] in the current match and
 * loads the map scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SelectMapPanel : MonoBehaviour
{
    public GameObject[] Env;

    public void OnBackClick()
    {
        MenuScene.Instance.ChangePanel(UIPanel.SelectCar);
    }

    public void OnSelectMapClick(int n)
    {
        MainManager.Instance.CurrentMacth.EnvironmentPrefab = Env[n];
        SceneLoader.Instance.Load(Scenes.Map);
    }
}
