// Stand-in for Unity's rendering surface (Camera, Renderer and its kinds, Material, Shader, Mesh, MeshFilter,
// Texture, Texture2D, Sprite, UnityEngine.Rendering enums): plain objects that keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }

    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        /// <summary>
        /// This is read-only and always Screen.width / Screen.height. Unity's Camera.aspect can
        /// also be set, and then overrides the screen ratio until ResetAspect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Simple pinhole camera at the transform, looking down its forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // The projection is always perspective: orthographicSize is kept but never used here,
            // where Unity would project orthographically for an orthographic camera.
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfHeight == 0f)
                return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + 0.5f * local.x / (halfHeight * aspect), 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // A screen point (pixels) at position.z units in front of the camera, back in the world.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * tan * aspect, (position.y / Screen.height * 2f - 1f) * tan, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public bool useLightProbes = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
        public Material material;

        // Nothing is drawn; an enabled renderer on an active object counts as in view.
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Length; i++)
                positions[i] = newPositions[i];
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetTexture(string name, Texture value)
        {
            if (name == "_MainTex")
                mainTexture = value;
            else
                properties[name] = value;
        }

        public void SetVector(string name, Vector4 value) { properties[name] = value; }
    }

    public static class Shader
    {
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds;
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                    m_Mesh = new Mesh();
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Returns an empty array, where Unity returns the texture's pixels encoded as PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Texture, rect and pivot are dropped, so the sprite is blank, unlike Unity's, which shows
        /// that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
}
