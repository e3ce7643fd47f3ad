/*
 * Promotes other games. It downloads a line-based list, drops games that are already installed,
 * then loads each game's poster from a local cache or downloads it and caches it. Only games whose
 * poster loaded can be shown. ShowProduct picks one of the least-shown games at random and
 * instantiates the panel prefab, whose controller reads the chosen game from static fields.
 * OnReady fires when the first poster is ready, and OnShow fires just before the panel appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.SceneManagement;

namespace SytaVel
{
    /// <summary>
    /// Filled from one record of the downloaded list. image stays null until the poster loads.
    /// </summary>
    [System.Serializable]
    public class GameInfo
    {
        public string gameTitle;
        public string imageUrl;
        public string url;
        public string buttonText;
        public bool isAvailable;
        public string id;
        public Sprite image;
    }

    public class SytaVelProduct : MonoBehaviour
    {
        #region Public Variables

        /// <summary>
        /// Set by the first Awake; any later copy destroys its own GameObject.
        /// </summary>
        public static SytaVelProduct Instance
        {
            get
            {
                return _instance;
            }
        }

        public bool isDebugEnabled;
        public GameObject prefab;
        public string bundleID;

        public bool autoCheckForGames = true;
        public string fileUrl = "http://products-host.example/Products/games.xml";

        #endregion

        #region Private Variables
        private static SytaVelProduct _instance;
        private List<GameInfo> games = new List<GameInfo>();
        /// <summary>
        /// Indices into games whose posters loaded; only these can be shown.
        /// </summary>
        private List<int> loadedGames = new List<int>();
        private bool isReady;
        /// <summary>
        /// How many times each game, by index in games, has been shown. It lives only in memory and
        /// is rebuilt each time the list is fetched.
        /// </summary>
        private int[] seenGames;
        private Action doneAction;
        #endregion

        #region Events
        public delegate void ready();
        public static event ready OnReady;
        public static event ready OnShow;
        #endregion

        #region Getters

        /// <summary>
        /// OnReady fires on any assignment made while isReady is still false. Only true is ever
        /// assigned, so it fires when the first poster loads.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return isReady;
            }
            private set
            {
                if (!isReady && OnReady != null)
                {
                    OnReady();
                }
                isReady = value;
            }
        }

        public List<GameInfo> Games
        {
            get
            {
                return games;
            }
        }

        #endregion

        #region Start Up

        void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this;
        }

        void Start()
        {
            if (string.IsNullOrEmpty(bundleID))
            {
                Debug.LogWarning("Sytavel BundleID is not set", this);
            }
            else
            {
                // Lower-cased so the case-insensitive comparisons against game ids match.
                bundleID = bundleID.ToLower();
            }

            if (autoCheckForGames)
            {
                CheckForGames();
            }
        }

        #endregion

        #region Fetch Info



        public void CheckForGames()
        {
            StartCoroutine(ReadInfoFile());
        }

        /// <summary>
        /// Each record is five lines: title, id, poster URL, store URL and button text. Button text
        /// starting with "*" marks the game unavailable and ends the record. Any other button text
        /// makes the game available and skips one more line. If the file ends at the button line,
        /// the game is added as unavailable and reading stops. Installed games are left out
        /// elsewhere. On a network error only a debug message is written.
        /// </summary>
        private IEnumerator ReadInfoFile()
        {
            WWW www = new WWW(fileUrl);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                games.Clear();
                loadedGames.Clear();
                StringReader reader = new StringReader(www.text);
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        break;
                    GameInfo info = new GameInfo();
                    info.gameTitle = line;
                    info.id = reader.ReadLine();
                    info.imageUrl = reader.ReadLine();
                    info.url = reader.ReadLine();
                    string btnText = reader.ReadLine();
                    if (btnText == null)
                    {
                        info.isAvailable = false;
                        games.Add(info);
                        break;
                    }
                    if (btnText.StartsWith("*"))
                    {
                        info.isAvailable = false;
                    }
                    else
                    {
                        info.isAvailable = true;
                        info.buttonText = btnText;
                        reader.ReadLine();
                    }
                    if (!IsAppInstalled(info.id))
                    {
                        games.Add(info);
                    }

                }
                if (isDebugEnabled)
                {
                    DebugText("SytaVel games fetched.");
                }
                // Sized to match games, so the show counts start at zero after every fetch.
                seenGames = new int[games.Count];
                FetchGamePosters();

            }
            else
            {
                if (isDebugEnabled)
                {
                    DebugText("Reading file error:" + www.error);
                }
            }

        }



        public void FetchGamePosters()
        {
            StartCoroutine(_FetchGamePosters());
        }
        /// <summary>
        /// Posters load one at a time, each yield waiting for its request. Games with no id, or
        /// with this app's bundleID, are skipped. The cache file sits under
        /// persistentDataPath/SytaVel and is named after the last part of the poster URL. A failed
        /// load leaves the game out of loadedGames.
        /// </summary>
        private IEnumerator _FetchGamePosters()
        {
            for (int i = 0; i < games.Count; i++)
            {
                if (games[i].id == null || games[i].id.ToLower() == bundleID)
                {
                    continue;
                }
                string fileUrl = Application.persistentDataPath + "/SytaVel/" + Path.GetFileName(games[i].imageUrl);
                string directory = Path.GetDirectoryName(fileUrl);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                if (File.Exists(fileUrl))
                {
                    WWW www = new WWW("file:///" + fileUrl);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        games[i].image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                        IsReady = true;
                        loadedGames.Add(i);
                        if (isDebugEnabled)
                        {
                            DebugText("Poster of game " + games[i].gameTitle + " fetched from local disk");

                        }
                    }
                    else
                    {
                        if (isDebugEnabled)
                        {
                            DebugText("Error fetching file from local disk, game " + games[i].gameTitle + ", image url=" + fileUrl + " , error=" + www.error);
                        }
                    }
                }
                else
                {
                    WWW www = new WWW(games[i].imageUrl);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        SaveTextureToFile(www.texture, fileUrl);
                        games[i].image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                        IsReady = true;
                        loadedGames.Add(i);
                        if (isDebugEnabled)
                        {
                            DebugText("Poster of game " + games[i].gameTitle + " fetched from internet");
                        }
                    }
                    else
                    {
                        if (isDebugEnabled)
                        {
                            DebugText("Error fetching file from local disk, game " + games[i].gameTitle + ", image url=" + fileUrl + " , error=" + www.error);
                        }

                    }

                }
            }
        }
        #endregion
        /// <summary>
        /// Writes the texture as PNG, replacing any existing file because of FileMode.Create.
        /// </summary>
        private void SaveTextureToFile(Texture2D texture, string fileName)
        {

            byte[] bytes = texture.EncodeToPNG();
            var file = File.Open(fileName, FileMode.Create);
            var binary = new BinaryWriter(file);
            binary.Write(bytes);
            file.Close();
        }
        #region Public Methods

        /// <summary>
        /// Among loaded games that are not this app and not installed, keeps those with the lowest
        /// show count, picks one at random and increments its count. For example, counts [2,0,0]
        /// give candidates 1 and 2; choosing 1 leaves [2,1,0], so next time only 2 qualifies. With
        /// no candidates it returns without calling doneAction.
        /// </summary>
        void _ShowProduct(Action doneAction = null)
        {
            this.doneAction = doneAction;
            int minimumTime = int.MaxValue;
            bundleID = bundleID.ToLower();
            List<int> availableGames = new List<int>();
            for (int i = 0; i < loadedGames.Count; i++)
            {
                if (games[loadedGames[i]].id.ToLower() != bundleID && !IsAppInstalled(games[loadedGames[i]].id))
                {
                    if (seenGames[loadedGames[i]] == minimumTime)
                    {
                        availableGames.Add(loadedGames[i]);
                    }
                    if (seenGames[loadedGames[i]] < minimumTime)
                    {
                        minimumTime = seenGames[loadedGames[i]];
                        availableGames.Clear();
                        availableGames.Add(loadedGames[i]);

                    }
                }
            }

            if (availableGames.Count == 0)
            {
                return;
            }
            int selectedGame = availableGames[UnityEngine.Random.Range(0, availableGames.Count)];
            seenGames[selectedGame]++;
            // The static fields must be set before Instantiate, because the controller's Start
            // reads them.
            OtherGamesSceneController.game = games[selectedGame];
            OtherGamesSceneController.doneAction = doneAction;
            if (OnShow != null)
            {
                OnShow();
            }
            Instantiate(prefab);

        }

        public void DebugText(string text)
        {
            Debug.Log(text);
        }

        #endregion
        #region Product Panel Controller

        public static void ShowProduct(Action doneAction = null)
        {
            _instance._ShowProduct(doneAction);
        }

        public static bool IsLoaded
        {
            get
            {
                return _instance.isReady;
            }
        }
        #endregion
        #region Helper Methods

        /// <summary>
        /// On Android, asks the PackageManager for the package's launch intent. A null intent, or
        /// an exception, counts as not installed. On every other platform it returns false.
        /// </summary>
        public static bool IsAppInstalled(string bundleID)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
                AndroidJavaObject launchIntent = null;
                try
                {
                    launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
                }
                catch (Exception ex)
                {
                    Debug.Log("exception" + ex.Message);
                }

                packageManager.Dispose();
                ca.Dispose();
                up.Dispose();
                if (launchIntent == null)
                {
                    return false;
                }

                launchIntent.Dispose();
                return true;
            }

            return false;
        }
        #endregion
    }
}
