// Stand-in for UnityEngine.YieldInstruction, Coroutine and WaitForSeconds: what a coroutine may yield; StandIn.Engine
// resumes it (null: next frame; WaitForSeconds: once Time.time has moved on that far; Coroutine: when that one ends;
// IEnumerator: runs it nested first; anything else: next frame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int readyFrame;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
