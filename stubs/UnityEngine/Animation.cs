// Stand-in for UnityEngine.Animator and RuntimeAnimatorController: keeps the parameters it is given; plays no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        // No state machine runs here, so no state is ever entered.
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        // With no state machine here nothing consumes a trigger: it stays set.
        public void SetTrigger(string name) { bools[name] = true; }

        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }

        // The animator is ready whenever it is on and active.
        public bool isInitialized { get { return enabled && gameObject.activeInHierarchy; } }

        // Not in a transition: Unity then answers a blank state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }
}
