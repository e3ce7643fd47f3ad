// Stand-in for UnityEngine.JsonUtility and SerializeField: JSON of the fields Unity serializes (public or
// [SerializeField], not static, readonly or [NonSerialized], of a serializable type), done with Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            JsonSerializer s = Serialization.Serializer;
            JToken json;
            if (obj is Object)
            {
                // A script or asset itself is written as its fields (the converter writes references to it).
                JObject o = new JObject();
                foreach (System.Reflection.FieldInfo f in Serialization.SerializedFields(obj.GetType()))
                {
                    object v = f.GetValue(obj);
                    o[f.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, s);
                }
                json = o;
            }
            else
                json = JToken.FromObject(obj, s);
            return json.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            return Serialization.Serializer.Deserialize(new JsonTextReader(new System.IO.StringReader(json)), type);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serialization.Serializer.Populate(new JsonTextReader(new System.IO.StringReader(json)), objectToOverwrite);
        }
    }
}
