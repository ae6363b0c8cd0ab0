// Stand-in for UnityEngine.RectTransform (Unity engine): anchors, pivot and size of a UI object; no layout pass.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_Pivot = r.m_Pivot;
                m_SizeDelta = r.m_SizeDelta;
            }
        }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set => m_AnchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set => m_AnchorMax = value;
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set => m_Pivot = value;
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        // Kept as the x, y of localPosition (the anchor reference point is taken as the parent's origin).
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        Vector2 OneMinusPivot => new Vector2(1f - m_Pivot.x, 1f - m_Pivot.y);

        // The corners relative to the anchors, as Unity derives them from position, size and pivot.
        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(m_SizeDelta, m_Pivot);
            set
            {
                var offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Mul(offset, OneMinusPivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(m_SizeDelta, OneMinusPivot);
            set
            {
                var offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Mul(offset, m_Pivot);
            }
        }

        // Size: the anchored part of the parent's size plus sizeDelta.
        internal Vector2 Size => m_Parent is RectTransform p ? Mul(p.Size, m_AnchorMax - m_AnchorMin) + m_SizeDelta : m_SizeDelta;

        public Rect rect
        {
            get
            {
                var s = Size;
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }
    }
}
