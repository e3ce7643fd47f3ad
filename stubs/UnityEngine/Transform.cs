// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children in sibling order) and local
// position / rotation / scale, with the world values worked out through the parents; a RectTransform adds anchors,
// pivot and size inside its parent's rect.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        internal Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Divide(q.x, localScl.x), Divide(q.y, localScl.y), Divide(q.z, localScl.z));
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        // Setting the parent keeps the world position, rotation and scale, as `transform.parent = p` does in Unity.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(value, parentT))
                    return;
                for (Transform t = value; t != null; t = t.parentT)
                    if (t == this)
                    {
                        Debug.LogError("Can't make " + name + " a child of itself.");
                        return;
                    }
                bool wasActive = go.activeInHierarchy;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (parentT != null)
                {
                    go.sceneData = Root().go.sceneData;
                    parentT.children.Remove(this);
                }
                parentT = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScl = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
                Engine.ActiveChanged(go, wasActive);
            }
        }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentT != null)
                t = t.parentT;
            return t;
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d != Vector3.zero)
                rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void SetSiblingIndex(int index)
        {
            // For a transform with no parent, this stub does nothing and returns at once. Unity
            // instead reorders root objects among the scene's root objects. SetAsLastSibling calls
            // this method, so it likewise does nothing here for a root transform.
            if (parentT == null)
                return;
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal virtual void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 size = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return min; } set { min = value; } }

        public Vector2 anchorMax { get { return max; } set { max = value; } }

        public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }

        public Vector2 sizeDelta { get { return size; } set { size = value; } }

        // The pivot's place relative to the anchors' reference point in the parent's rect.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorPoint();
                return new Vector2(localPos.x - a.x, localPos.y - a.y);
            }
            set
            {
                Vector2 a = AnchorPoint();
                localPos = new Vector3(value.x + a.x, value.y + a.y, localPos.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-pivotValue.x * s.x, -pivotValue.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(size.x * pivotValue.x, size.y * pivotValue.y); }
            set
            {
                Vector2 d = value - offsetMin;
                size -= d;
                anchoredPosition += new Vector2(d.x * (1f - pivotValue.x), d.y * (1f - pivotValue.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(size.x * (1f - pivotValue.x), size.y * (1f - pivotValue.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                anchoredPosition += new Vector2(d.x * pivotValue.x, d.y * pivotValue.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float newSize)
        {
            Vector2 ps = ParentSize();
            if (axis == Axis.Horizontal)
                size.x = newSize - ps.x * (max.x - min.x);
            else
                size.y = newSize - ps.y * (max.y - min.y);
        }

        Vector2 ParentSize()
        {
            RectTransform p = parentT as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.width, r.height);
        }

        Vector2 Size()
        {
            Vector2 ps = ParentSize();
            return new Vector2(ps.x * (max.x - min.x) + size.x, ps.y * (max.y - min.y) + size.y);
        }

        Vector2 AnchorPoint()
        {
            RectTransform p = parentT as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * (min.x + (max.x - min.x) * pivotValue.x),
                               r.y + r.height * (min.y + (max.y - min.y) * pivotValue.y));
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            RectTransform r = from as RectTransform;
            if (r == null)
                return;
            min = r.min;
            max = r.max;
            pivotValue = r.pivotValue;
            size = r.size;
        }
    }
}
