// Stand-in for Unity's physics (Physics, RaycastHit, LayerMask, Rigidbody, Collider, BoxCollider, Collision, ForceMode):
// no simulation and no collisions. Rays hit nothing; the host or a test calls OnTriggerEnter / OnCollisionEnter itself.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// Leaves velocity unchanged, unlike Unity, where the force or impulse changes the body's
        /// velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;

        /// <summary>
        /// Taken from the collider alone, while Unity gives the attached Rigidbody's game object
        /// when there is one.
        /// </summary>
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }
}
