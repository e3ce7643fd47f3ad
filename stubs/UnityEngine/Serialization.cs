// Engine stand-in internals: Unity's serialization rules and what rests on them. Fill gives a script's serialized
// fields what a scene would have set (see DESIGN.md): arrays and lists empty, [Serializable] classes created, strings
// "", each Unity-object reference a blank placeholder (a child GameObject of the script's own object; for a field of
// one of the game's scripts, the instance in its scene, else one kept by DontDestroyOnLoad); the scene data files and
// Resources give values with Newtonsoft.Json, where a GameObject (a prefab) is written as its scripts and their values, "self" and
// "m_IsActive" meaning there what they mean for a scene's script; null keeps a reference None (in a data file, a script's name instead stands for the
// scene's object carrying that script); "m_InScene": true makes such an object one of the scene's own, live (a pool with
// its Maker), rather than a prefab, and the field's own (not the instance other fields of its type get); "m_LocalPosition",
// "m_LocalRotation" and "m_Children" give a scene's or a prefab's transform and the objects under it, and a name that is
// no script's stands for the child of that name; Cloner is Object.Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Serialization
    {
        const int MaxDepth = 10;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
        static readonly HashSet<(object, string)> leftEmpty = new HashSet<(object, string)>();
        static readonly HashSet<GameObject> fieldsOwn = new HashSet<GameObject>(); // "m_InScene" objects: their field's own
        static GameObject named; // the object whose values are being read: a name there stands for its child of that name
        static JsonSerializer serializer;

        internal static JsonSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings
                    {
                        ContractResolver = new UnityContractResolver(),
                        ObjectCreationHandling = ObjectCreationHandling.Replace,
                        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    };
                    settings.Converters.Add(new UnityObjectConverter());
                    serializer = JsonSerializer.Create(settings);
                }
                return serializer;
            }
        }

        internal static bool IsEngineType(Type t) { return t.Assembly == engineAssembly; }

        static bool IsScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && !IsEngineType(t); }

        // ---- Unity's rules

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (serializedFields.TryGetValue(type, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            HashSet<string> names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsEngineType(t) && typeof(Object).IsAssignableFrom(t) && !IsEngineType(type))
                    break; // a script's own fields; an engine component's public ones (a slider's range in a prefab)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (IsSerialized(f) && names.Add(f.Name))
                        list.Add(f);
            }
            fields = list.ToArray();
            serializedFields[type] = fields;
            return fields;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                return false;
            return IsSerializableType(f.FieldType, false);
        }

        static bool IsSerializableType(Type t, bool element)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return !element && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !element && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && IsEngineType(t));
        }

        internal static IEnumerable<Type> RequiredComponents(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (CustomAttributeData a in t.GetCustomAttributesData())
                    if (a.AttributeType == typeof(RequireComponent))
                        foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                            if (arg.Value is Type)
                                yield return (Type)arg.Value;
        }

        internal static object CreateBlank(Type t)
        {
            if (t.IsAbstract || t.IsInterface)
                return null;
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (best == null || c.GetParameters().Length < best.GetParameters().Length)
                    best = c;
            if (best == null)
                return null;
            ParameterInfo[] ps = best.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            try
            {
                return best.Invoke(args);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        // ---- what a scene would have set

        internal static void ApplyDataFile(Component script)
        {
            string path = Path.Combine(Engine.DataFolder, script.GetType().Name + ".json");
            if (!File.Exists(path))
                return;
            try
            {
                // Three things a scene sets that JSON can't say: "self" for a field that is the script's own object
                // (or its component of the field's type), the name of a script for the scene's object carrying it, and
                // "m_IsActive" for an object the scene keeps inactive.
                JObject data = JObject.Parse(File.ReadAllText(path));
                foreach (JProperty p in new List<JProperty>(data.Properties()))
                {
                    FieldInfo f = script.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (p.Value.Type == JTokenType.String && f != null && typeof(Object).IsAssignableFrom(f.FieldType)
                        && ((string)p.Value == "self" || ComponentType((string)p.Value) != null))
                    {
                        Component owner = (string)p.Value == "self" ? script : FindExisting(ComponentType((string)p.Value), script.gameObject)
                            ?? (Component)Placeholder(ComponentType((string)p.Value), script.gameObject, p.Name); // not built yet: built here
                        f.SetValue(script, f.FieldType == typeof(GameObject) ? (object)owner.gameObject : owner.GetComponent(f.FieldType));
                        p.Remove();
                    }
                    else if (p.Value.Type == JTokenType.Null && f != null && typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        leftEmpty.Add((script, f.Name)); // a reference the scene leaves None, set by the script at run time
                        p.Remove();
                    }
                    else if (p.Name == "m_IsActive")
                    {
                        script.gameObject.SetActive((bool)p.Value);
                        p.Remove();
                    }
                    else if (Place(script.gameObject, p))
                        p.Remove();
                }
                GameObject outer = named;
                named = script.gameObject;
                try
                {
                    Serializer.Populate(data.CreateReader(), script);
                }
                finally
                {
                    named = outer;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(path + ": " + e.Message);
            }
        }

        // A transform's values as a scene holds them: "m_LocalPosition", "m_LocalRotation" (a quaternion) and
        // "m_Children", objects under it in the form of a prefab (a scene's are live). False for any other property.
        static bool Place(GameObject go, JProperty p)
        {
            if (p.Name == "m_LocalPosition")
                go.transform.localPos = p.Value.ToObject<Vector3>(Serializer);
            else if (p.Name == "m_LocalRotation")
                go.transform.localRot = p.Value.ToObject<Quaternion>(Serializer);
            else if (p.Name != "m_Children")
                return false;
            else
                foreach (JObject data in p.Value)
                {
                    GameObject child = (GameObject)MakeAsset(typeof(GameObject), data, "Child", true, go.isAsset ? go.transform : null);
                    if (go.isAsset)
                        continue;
                    string name = child.name;
                    child = (GameObject)Cloner.Instantiate(child);
                    child.name = name;
                    child.transform.parentT = go.transform;
                    go.transform.children.Add(child.transform);
                }
            return true;
        }

        static GameObject Child(GameObject go, string name)
        {
            foreach (Transform t in go.transform.children)
            {
                GameObject found = t.go.name == name ? t.go : Child(t.go, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static void Fill(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (leftEmpty.Remove((target, f.Name)))
                    continue;
                object v = f.GetValue(target);
                object filled = FillValue(v, f.FieldType, owner, f.Name, depth);
                if (!ReferenceEquals(v, filled) || f.FieldType.IsValueType)
                    f.SetValue(target, filled);
            }
        }

        static object FillValue(object v, Type t, GameObject owner, string name, int depth)
        {
            if (t == typeof(string))
                return v ?? "";
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && IsEngineType(t)))
                return v;
            if (typeof(Object).IsAssignableFrom(t))
                return Object.IsNull((Object)v) ? Placeholder(t, owner, name) : v;
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = (Array)v ?? Array.CreateInstance(et, 0);
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(FillValue(a.GetValue(i), et, owner, name, depth), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList l = (IList)v ?? (IList)Activator.CreateInstance(t);
                for (int i = 0; i < l.Count; i++)
                    l[i] = FillValue(l[i], et, owner, name, depth);
                return l;
            }
            if (depth >= MaxDepth)
                return v;
            if (v == null)
                v = CreateBlank(t);
            if (v != null)
                Fill(v, owner, depth + 1);
            return v;
        }

        static Object Placeholder(Type t, GameObject owner, string name)
        {
            if (t == typeof(Object))
                return null;
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                Object asset = CreateBlank(t) as Object;
                if (asset != null)
                    asset.name = name;
                return asset;
            }
            if (IsScript(t))
            {
                Component existing = FindExisting(t, owner);
                if (existing != null)
                    return existing;
            }
            if (t.IsAbstract)
                return null;
            GameObject go = new GameObject(name, owner.isAsset, t == typeof(RectTransform));
            go.transform.parentT = owner.transform;
            owner.transform.children.Add(go.transform);
            if (t == typeof(GameObject))
                return go;
            Component c = go.GetComponent(t) ?? go.AddComponent(t);
            if (IsScript(t))
            {
                if (!owner.isAsset)
                    ApplyDataFile(c);
                Fill(c, go, 0);
            }
            return c;
        }

        // A script's own object first; in a prefab its own hierarchy; in a scene the live objects of its scene, then
        // those kept by DontDestroyOnLoad.
        static Component FindExisting(Type t, GameObject owner)
        {
            Component c = owner.GetComponent(t);
            if (c != null)
                return c;
            if (owner.isAsset)
                return owner.transform.Root().go.FindInTree(t);
            return FindLive(t, owner.transform.Root().go.sceneData) ?? FindLive(t, SceneManager.keptScene);
        }

        static Component FindLive(Type t, SceneData scene)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (fieldsOwn.Contains(go) || go.transform.Root().go.sceneData != scene)
                    continue;
                Component c = go.GetComponent(t);
                if (c != null)
                    return c;
            }
            return null;
        }

        // ---- assets: prefabs in the data files, Resources

        // An asset (out of the frame loop) of the type. A GameObject comes from its scripts and their values; a
        // component from the scripts of the GameObject that carries it (scriptsForm, as in the data files) or from its
        // own values (Resources); any other asset is blank, with the values given.
        internal static Object MakeAsset(Type type, JObject data, string name, bool scriptsForm, Transform parent = null)
        {
            if (type == typeof(Object))
                return null;
            JsonSerializer s = Serializer;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                Object asset = CreateBlank(type) as Object;
                if (asset == null)
                    return null;
                asset.name = name;
                if (data != null)
                    s.Populate(data.CreateReader(), asset);
                return asset;
            }
            GameObject go = new GameObject(name, true, false);
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            GameObject outer = named;
            named = go;
            bool inScene = false;
            if (data != null && (type == typeof(GameObject) || scriptsForm))
                foreach (JProperty p in data.Properties())
                {
                    if (p.Name == "m_IsActive")
                    {
                        go.activeFlag = (bool)p.Value; // a prefab (a pool's object) kept inactive
                        continue;
                    }
                    if (p.Name == "m_Name")
                    {
                        go.name = (string)p.Value; // the prefab's own name, where the scripts tell prefabs apart by it
                        continue;
                    }
                    if (p.Name == "m_InScene")
                    {
                        inScene = (bool)p.Value; // the scene's own object (its own Maker and pool), built live
                        continue;
                    }
                    if (p.Name == "m_TagString")
                    {
                        go.tag = (string)p.Value; // the prefab's tag, which the triggers check ("Player")
                        continue;
                    }
                    if (Place(go, p))
                        continue;
                    Type t = ComponentType(p.Name);
                    if (t == null)
                    {
                        Debug.LogWarning("No script named " + p.Name + " for " + name);
                        continue;
                    }
                    Component c = go.GetComponent(t) ?? go.AddComponent(t);
                    JObject values = p.Value as JObject;
                    if (values != null)
                        foreach (JProperty v in new List<JProperty>(values.Properties()))
                        {
                            FieldInfo f = t.GetField(v.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (v.Value.Type == JTokenType.String && (string)v.Value == "self" && f != null && typeof(Object).IsAssignableFrom(f.FieldType))
                            {
                                f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
                                v.Remove();
                            }
                            else if (v.Value.Type == JTokenType.String && f != null && IsScript(f.FieldType) && ComponentType((string)v.Value) != null)
                            {
                                // a scene's child object (two of one script under one parent), pointing back at the scene's object carrying the named script
                                Type carrier = ComponentType((string)v.Value);
                                Component live = FindLive(carrier, SceneManager.NewObjectScene()) ?? FindLive(carrier, SceneManager.keptScene);
                                if (live != null)
                                    f.SetValue(c, live.GetComponent(f.FieldType));
                                v.Remove();
                            }
                            else if (v.Value.Type == JTokenType.Null && f != null && typeof(Object).IsAssignableFrom(f.FieldType))
                            {
                                leftEmpty.Add((c, f.Name));
                                v.Remove();
                            }
                        }
                    if (values != null && values.HasValues)
                        s.Populate(values.CreateReader(), c);
                }
            Component asked = null;
            if (type != typeof(GameObject))
            {
                asked = go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
                if (asked != null && data != null && !scriptsForm)
                    s.Populate(data.CreateReader(), asked);
            }
            foreach (Component c in go.components.ToArray())
                if (!IsEngineType(c.GetType()))
                    Fill(c, go, 0);
            named = outer;
            Object made = type == typeof(GameObject) ? go : asked;
            if (!inScene || made == null)
                return made;
            Object sceneOwn = Cloner.Instantiate(made);
            fieldsOwn.Add(sceneOwn as GameObject ?? ((Component)sceneOwn).gameObject);
            return sceneOwn;
        }

        static Type ComponentType(string name)
        {
            Type found;
            if (componentTypes.TryGetValue(name, out found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name)
                        && (found == null || (t.FullName == name && found.FullName != name) || (IsEngineType(found) && !IsEngineType(t))))
                        found = t;
            }
            if (found != null)
                componentTypes[name] = found;
            return found;
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            internal UnityContractResolver() { IgnoreSerializableInterface = true; }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (IsEngineType(objectType) && typeof(Object).IsAssignableFrom(objectType) && !typeof(Component).IsAssignableFrom(objectType))
                    return new List<MemberInfo>(objectType.GetFields(BindingFlags.Instance | BindingFlags.Public)); // an engine asset's own values (a clip's length)
                return new List<MemberInfo>(SerializedFields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                return p;
            }
        }

        // A reference to a Unity object: written as its instance id, as JsonUtility does; read as a new asset.
        sealed class UnityObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(((Object)value).GetInstanceID());
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                if (reader.TokenType == JsonToken.String)
                {
                    // a child of the object being read, by its name ("m_Children")
                    GameObject child = named == null ? null : Child(named, (string)reader.Value);
                    if (child == null)
                        throw new JsonSerializationException("No child named " + reader.Value);
                    return objectType == typeof(GameObject) ? child : child.GetComponent(objectType);
                }
                string name = reader.Path;
                name = name.Substring(name.LastIndexOf('.') + 1);
                if (name.IndexOf('[') >= 0)
                    name = name.Substring(0, name.IndexOf('['));
                return MakeAsset(objectType, JObject.Load(reader), name, true);
            }
        }
    }

    // Object.Instantiate: a GameObject is cloned with its children and components; serialized field values are
    // copied (plain [Serializable] classes, arrays and lists deeply), references into the original hierarchy point
    // at the clone's parts. The clone is live and gets Awake / OnEnable if active.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject go = original as GameObject;
            if (ReferenceEquals(go, null) && original is Component)
                go = ((Component)original).gameObject;
            if (ReferenceEquals(go, null))
            {
                Object copy = Serialization.CreateBlank(original.GetType()) as Object ?? (Object)original.CloneMembers();
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = CloneTree(go, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Transform)
                    ((Transform)pair.Value).CopyLocal((Transform)pair.Key);
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                    if (pair.Key is Behaviour)
                        ((Behaviour)pair.Value).enabledFlag = ((Behaviour)pair.Key).enabledFlag;
                }
            }
            clone.name = go.name + "(Clone)";
            clone.transform.localPos = go.transform.position;
            clone.transform.localRot = go.transform.rotation;
            Engine.ActiveChanged(clone, false);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            GameObject to = new GameObject(from.name, false, from.transform is RectTransform);
            to.tag = from.tag;
            to.layer = from.layer;
            to.activeFlag = from.activeFlag;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components)
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    to.Attach(copy);
                    map[c] = copy;
                }
            if (parent != null)
            {
                to.transform.parentT = parent;
                parent.children.Add(to.transform);
            }
            foreach (Transform child in from.transform.children)
                CloneTree(child.go, to.transform, map);
            return to;
        }

        // Script fields by Unity's rules; the state of the engine's own components and assets, all of it.
        static FieldInfo[] CopyFields(Type type)
        {
            FieldInfo[] fields;
            if (copyFields.TryGetValue(type, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialization.IsEngineType(t) ? !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialization.IsSerialized(f))
                        list.Add(f);
            fields = list.ToArray();
            copyFields[type] = fields;
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopyFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v is Delegate)
                return v is Delegate ? null : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType)
                return v;
            object mapped;
            if (v is Object)
                return map.TryGetValue(v, out mapped) ? mapped : v;
            if (depth >= 10)
                return null;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                    foreach (object e in (IList)v)
                        copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (v is IDictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v)
                    copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = Serialization.CreateBlank(t);
                if (copy != null)
                {
                    CopyFields(v, copy, map, depth + 1);
                    return copy;
                }
            }
            return v;
        }
    }
}
