/*
 * Shows the promoted game that SytaVelProduct picked. SytaVelProduct fills the static game and
 * doneAction before it instantiates this panel. The portrait or landscape layout is chosen from
 * the canvas shape, and every poster and download button is set from that one game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using RTLService;
namespace SytaVel
{
    public class OtherGamesSceneController : MonoBehaviour
    {
        public RectTransform canvasTransform;
        public GameObject landscapeLayout;
        public GameObject portraitLayout;
        public Image[] gamePosters;
        public GameObject[] downloadButtons;
        public Text[] downloadTexts;
        public static GameInfo game;
        public static Action doneAction;
        private bool isPortrait;

        void Start()
        {
            DontDestroyOnLoad(this);
            SetUpScreenOrientation();
            // The arrays are indexed in parallel, so downloadButtons and downloadTexts need at
            // least as many entries as gamePosters. Non-empty button text is passed through
            // RTL.GetText first.
            for (int i = 0; i < gamePosters.Length; i++)
            {
                gamePosters[i].sprite = game.image;
                if (game.isAvailable)
                {
                    downloadButtons[i].SetActive(true);
                    if (!string.IsNullOrEmpty(game.buttonText))
                        downloadTexts[i].text = RTLService.RTL.GetText(game.buttonText);
                }
                else
                {
                    downloadButtons[i].SetActive(false);
                }
            }
        }
        public void SetUpScreenOrientation()
        {
            // The canvas counts as portrait only when it is strictly taller than wide; a square
            // canvas uses the landscape layout.
            isPortrait = canvasTransform.rect.width < canvasTransform.rect.height;
            portraitLayout.SetActive(isPortrait);
            landscapeLayout.SetActive(!isPortrait);
        }
        public void GoBackButton_Click()
        {

            // The panel is destroyed first. doneAction is static, so the callback still runs
            // afterwards.
            DestroyImmediate(this.gameObject);
            if (doneAction != null)
                doneAction();
        }
        public void DownloadButton_Click()
        {
            Application.OpenURL(game.url);
        }
    }
}
