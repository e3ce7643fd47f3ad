/*
 * Gift codes dialled on the phone. A code's gift is fetched from title data, key "Gift<code>",
 * value "<category>,<item>" (category -1 coins with item the amount, -2 no ads, 11-16 and 201-204
 * the items Nim_MainMenuManager gives), and handed out once through OnCollected.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace SytaVel
{
    public class FetchGifts : MonoBehaviour
    {
        static FetchGifts _instance = null;
        public static FetchGifts Instance
        {
            get { return _instance; }
        }

        public Phone phone;

        public static event Action<int, int> OnCollected;

        void Awake()
        {
            _instance = this;
            phone.OnDial += Phone_OnDial;
        }

        public void Activate()
        {
            phone.Activate();
        }

        void Phone_OnDial(string code)
        {
            string key = "Gift" + code;
            GetTitleDataRequest request = new GetTitleDataRequest() { Keys = new List<string> { key } };
            PlayFabClientAPI.GetTitleData(request, (GetTitleDataResult result) =>
            {
                string value;
                if (result.Data == null || !result.Data.TryGetValue(key, out value) || PlayerData.GetInt(key + "-Collected", 0) == 1)
                    return;
                string[] gift = value.Split(',');
                PlayerData.SetInt(key + "-Collected", 1);
                if (OnCollected != null)
                    OnCollected(int.Parse(gift[0]), int.Parse(gift[1]));
            }, (PlayFabError error) => { Debug.Log(error.ErrorMessage); });
        }
    }
}
