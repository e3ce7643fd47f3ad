// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). A scene is what the host registered
// for its name (StandIn.Engine.RegisterScene): the list of the game's scripts in it. Loading builds it at the start of
// the next frame, as Unity does: Single first unloads every scene but DontDestroyOnLoad; one GameObject per script,
// its fields filled as a scene would (StandIn.Serialization), then Awake / OnEnable, then sceneLoaded.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data == null ? null : data.name; } }

        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, object[]>> registered = new List<KeyValuePair<string, object[]>>();
        static readonly Queue<KeyValuePair<int, LoadSceneMode>> requests = new Queue<KeyValuePair<int, LoadSceneMode>>();
        internal static readonly SceneData keptScene = new SceneData("DontDestroyOnLoad", -1);
        static SceneData active = new SceneData("", -1);
        static SceneData building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index = registered.FindIndex(s => s.Key == sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else
                requests.Enqueue(new KeyValuePair<int, LoadSceneMode>(index, mode));
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= registered.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
            else
                requests.Enqueue(new KeyValuePair<int, LoadSceneMode>(sceneBuildIndex, mode));
        }

        public static Scene GetActiveScene() { return new Scene(active); }

        // Unloads an additive scene: its root objects are destroyed at the end of the frame.
        public static void UnloadSceneAsync(Scene scene)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && go.sceneData == scene.data)
                    Object.Destroy(go);
        }

        internal static void Register(string name, object[] scripts) { registered.Add(new KeyValuePair<string, object[]>(name, scripts)); }

        // The scene a new GameObject belongs to: the one being built, else the active one.
        internal static SceneData NewObjectScene() { return building ?? active; }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go == null || go.isAsset)
                return;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.sceneData = keptScene;
        }

        // The loads asked for before this frame; those asked for while they build wait for the next one.
        internal static void ProcessRequests()
        {
            for (int n = requests.Count; n > 0; n--)
            {
                KeyValuePair<int, LoadSceneMode> r = requests.Dequeue();
                Build(r.Key, r.Value);
            }
        }

        static void Build(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && go.sceneData != keptScene)
                        Engine.DestroyNow(go);
            SceneData scene = new SceneData(registered[index].Key, index);
            if (mode == LoadSceneMode.Single)
                active = scene;
            int first = Engine.objects.Count;
            Engine.building++;
            building = scene;
            try
            {
                List<Component> scripts = new List<Component>();
                foreach (object entry in registered[index].Value)
                {
                    // A Type is an object of its own; a Type[] is one object carrying several scripts, named after the first.
                    Type[] group = entry as Type[] ?? new[] { (Type)entry };
                    // A script another one requires is on the object once, with the scene's values.
                    GameObject go = new GameObject(group[0].Name);
                    foreach (Type t in group)
                        if (!go.components.Exists(c => c.GetType() == t))
                            go.AddComponent(t);
                    scripts.AddRange(go.components.FindAll(c => !Serialization.IsEngineType(c.GetType())));
                }
                foreach (Component c in scripts)
                {
                    Serialization.ApplyDataFile(c);
                    Serialization.Fill(c, c.gameObject, 0);
                }
            }
            finally
            {
                Engine.building--;
                building = null;
            }
            int last = Engine.objects.Count;
            for (int i = first; i < last; i++)
                foreach (Component c in Engine.objects[i].components.ToArray())
                    if (c is MonoBehaviour)
                        Engine.Wake((MonoBehaviour)c);
            try
            {
                if (sceneLoaded != null)
                    sceneLoaded(new Scene(scene), mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            registered.Clear();
            requests.Clear();
            active = new SceneData("", -1);
            building = null;
            sceneLoaded = null;
        }
    }
}

namespace StandIn
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;

        internal SceneData(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }
}
