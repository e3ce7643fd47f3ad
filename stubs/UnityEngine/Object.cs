// Stand-in for UnityEngine.Object, ScriptableObject and UnityException: names, instance ids, Instantiate,
// Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType; a destroyed object compares equal to null.
using System;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal object CloneMembers() { return MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { SceneManager.KeepOnLoad(target); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>
        /// Only components on live game objects are searched, so asking for the GameObject type
        /// gives null here, while Unity returns a GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                Component c = go.activeInHierarchy ? go.GetComponent(type) : null;
                if (c != null)
                    return c;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Serialization.CreateBlank(typeof(T)); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
