// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of a GameObject, the enabled
// flag (OnEnable / OnDisable) and the script messages, coroutines and Invoke that the frame loop in StandIn.Engine runs.
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }

        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour)
                    Engine.EnabledChanged((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by StandIn.Engine: Awake called, OnEnable called (and no OnDisable since), Start called.
        internal bool awoken, enabledState, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(routine); }

        // Unity stops by name only the coroutines that were started by name; the scripts start none that way.
        public void StopCoroutine(string methodName) { }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }
}
