// Stand-in for the Unity engine (not Unity's code): the transform hierarchy, written for this build.
// World values follow the parent chain (position, rotation, scale per axis; no skew).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform keeps its local position, rotation and scale, a parent link and a child list.
    /// World values are computed on each read by walking up the parents. SetParent keeps the parent
    /// and child links in step and asks Host to switch the object's behaviours on or off to match
    /// its new activeInHierarchy.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        internal void CopyFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition; m_LocalRotation = t.m_LocalRotation; m_LocalScale = t.m_LocalScale;
            parentField = t.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (var c in children) c.parentField = this;
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentField == null ? m_LocalScale : Vector3.Scale(parentField.lossyScale, m_LocalScale);
        public Quaternion rotation
        {
            get => parentField == null ? m_LocalRotation : parentField.rotation * m_LocalRotation;
            set => m_LocalRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentField == null ? m_LocalPosition : parentField.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public Vector3 right { get => rotation * Vector3.right; set => rotation = FromTo(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }
        /// <summary>
        /// Unlike Unity's forward, this property has no setter here.
        /// </summary>
        public Vector3 forward => rotation * Vector3.forward;
        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Vector3.Angle(from, to);
            if (axis.sqrMagnitude < 1e-12f) axis = angle > 90 ? Vector3.forward : Vector3.up;
            return Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Transform relativeTo) =>
            position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis);
            rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        /// <summary>
        /// The rotation is the shortest turn from world forward toward the target, so the object
        /// may roll. Unity's LookAt, by contrast, also keeps the transform's up pointing toward
        /// world up.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { if (worldPosition != position) rotation = FromTo(Vector3.forward, worldPosition - position); }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentField) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            var wasActive = Host.ActiveBehaviours(gameObject);
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (newParent != null) gameObject.keptOnLoad = false;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
            }
            if (gameObject.activeInHierarchy) Host.Activate(gameObject);
            else Host.Deactivated(wasActive);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
        public int GetSiblingIndex() => parentField != null ? parentField.children.IndexOf(this) : Host.RootIndex(this);
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) { Host.SetRootIndex(this, index); return; }
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
