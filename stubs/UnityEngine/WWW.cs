// Stand-in for UnityEngine.WWW: there is no network here. A file:// URL is read from disk, as Unity's WWW does; an
// http(s) URL is answered from the folder Web/<host>/<path> beside this assembly, where a host that can't be reached
// stands in (stubs/UnityEngine/Web: the maker's products host); any other request is done at once with an error. The
// texture is a blank one: nothing is drawn here.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        static readonly string webFolder = Path.Combine(AppContext.BaseDirectory, "Web");

        readonly byte[] bytes;

        public WWW(string url)
        {
            Uri uri;
            string path = null;
            if (url.StartsWith("file://"))
                path = url.Substring("file://".Length);
            else if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Host != "")
                path = Path.Combine(webFolder, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            if (path != null && File.Exists(path))
                bytes = File.ReadAllBytes(path);
            else
                error = url.StartsWith("file://") ? "Couldn't open file " + path : "Cannot connect to destination host";
        }

        public string error { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(); } }

        // Yielded from a coroutine it has nothing left to wait for.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }
    }
}
