// Stand-in for UnityEngine.GameObject: name, tag, layer, active state through the parents, its components and transform.
// A GameObject made by `new` belongs to the running scene; the engine also makes asset ones (prefabs and loaded
// resources) that stay out of the frame loop until Object.Instantiate clones them.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal SceneData sceneData;
        internal bool activeFlag = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset)
                Engine.Register(this);
        }

        public Transform transform { get { return tr; } }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(sceneData); } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy { get { return activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform))
                    UseRectTransform();
                return tr;
            }
            foreach (Type required in Serialization.RequiredComponents(componentType))
                if (GetComponent(required) == null)
                    AddComponent(required);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour)
                Engine.Wake((MonoBehaviour)c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (!isAsset && c is MonoBehaviour)
                Engine.behaviours.Add((MonoBehaviour)c);
        }

        // What adding a RectTransform does in Unity: it takes the place of the plain Transform.
        void UseRectTransform()
        {
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.CopyLocal(tr);
            rt.parentT = tr.parentT;
            if (tr.parentT != null)
                tr.parentT.children[tr.parentT.children.IndexOf(tr)] = rt;
            rt.children.AddRange(tr.children);
            foreach (Transform child in rt.children)
                child.parentT = rt;
            tr.destroyed = true;
            components[0] = rt;
            tr = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
                if (c is T)
                    found.Add((T)(object)c);
            foreach (Transform child in go.tr.children)
                Collect(child.go, found);
        }

        // First component of the type in this object or below it, active or not.
        internal Component FindInTree(Type type)
        {
            Component c = GetComponent(type);
            for (int i = 0; c == null && i < tr.children.Count; i++)
                c = tr.children[i].go.FindInTree(type);
            return c;
        }

        // Used by the device stand-ins to deliver a message the way UnitySendMessage does.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        /// <summary>
        /// Does not check activeInHierarchy, while Unity sends no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour))
                    continue;
                System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (m == null)
                    continue;
                received = true;
                Engine.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
