// Stand-in for UnityEngine.Transform and Space (Unity engine): the parent/child tree and its TRS math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        protected internal Transform()
        {
        }

        internal virtual void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        /// <summary>
        /// Read-only here; Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        // The product of the scales up the chain (rotation skew is ignored, as Unity's is approximate).
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale);

        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Div(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalPosition + m_LocalRotation * Mul(m_LocalScale, p);
            return m_Parent is null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent is not null)
            {
                p = m_Parent.InverseTransformPoint(p);
            }
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        // Self: along this transform's axes (rotation only, as in Unity).
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        // Moving into a template makes the subtree an asset; activation follows the new parent.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent))
            {
                return;
            }
            for (var t = p; t is not null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of its own subtree");
                    return;
                }
            }
            var go = m_GameObject;
            SetParentCore(p, worldPositionStays);
            go.SetAssetTree(p is not null ? p.m_GameObject.isAsset : go.isAsset);
            go.RefreshActive();
        }

        // Moves this transform under p (null: a root) without any activation work.
        internal void SetParentCore(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent is not null)
            {
                m_Parent.children.Remove(this);
            }
            m_Parent = p;
            p?.children.Add(this);
            m_GameObject.SyncRoot();
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = p is null ? scale : Div(scale, p.lossyScale);
            }
        }

        // Direct children by name at each '/'-separated step; inactive ones included.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here; Unity also reorders root objects within the
            // scene.
            if (m_Parent is not null)
            {
                var list = m_Parent.children;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
        }

        // foreach over a snapshot of the children, so the loop may reparent or destroy them.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
