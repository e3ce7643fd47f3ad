// Stand-in for UnityEngine.Resources: there is no art here, so Load gives a blank asset of the asked type (null when no
// type is asked); where <Engine.ResourcesFolder>/<path>.json exists it fills the asset, in JsonUtility's form (for a
// GameObject: its scripts with their values, as in the scene data files). The same path and type give the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null)
                return asset;
            string file = Path.Combine(Engine.ResourcesFolder, path + ".json");
            JObject data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
            asset = Serialization.MakeAsset(systemTypeInstance, data, Path.GetFileName(path), false);
            loaded[key] = asset;
            return asset;
        }

        internal static void Clear() { loaded.Clear(); }
    }
}
