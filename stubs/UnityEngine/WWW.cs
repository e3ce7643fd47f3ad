// Stand-in for UnityEngine.WWW: there is no network here, so every request is done at once with an error.
using System.Collections;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        public WWW(string url) { }

        public string error { get { return "Cannot connect to destination host"; } }
        public string text { get { return ""; } }
        public Texture2D texture { get { return new Texture2D(); } }

        // Yielded from a coroutine it has nothing left to wait for.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }
    }
}
