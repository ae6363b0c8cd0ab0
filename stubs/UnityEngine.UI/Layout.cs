// Stand-in for UnityEngine.UI layout (LayoutGroup, GridLayoutGroup, LayoutUtility) and UnityEngine.RectOffset (Unity engine UI).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        public RectOffset() { }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        // The active children that take part in the layout, in sibling order.
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform rt = transform.GetChild(i) as RectTransform;
                    // Only inactive children are left out; Unity also leaves out children whose
                    // ILayoutIgnorer asks to be ignored.
                    if (rt != null && rt.gameObject.activeInHierarchy)
                    {
                        list.Add(rt);
                    }
                }
                return list;
            }
        }

        // Unity lays out before drawing; here once a frame, after LateUpdate scripts may have added children.
        protected virtual void LateUpdate()
        {
            SetLayout();
        }

        public abstract void SetLayout();

        // Where a block of requiredSpace starts on an axis inside the padded rect, by childAlignment.
        protected float GetStartOffset(int axis, float requiredSpace)
        {
            float size = axis == 0 ? rectTransform.rect.width : rectTransform.rect.height;
            float available = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            int a = (int)m_ChildAlignment;
            float fraction = axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
            return (axis == 0 ? m_Padding.left : m_Padding.top) + (available - requiredSpace) * fraction;
        }

        // Unity's placement: the child is anchored to this rect's top-left corner and sized along the
        // axis (pos grows downwards from the top); its local position is set to match.
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            // Unlike Unity, nothing tracks these as driven values, so the placed sizes and
            // positions are not locked and edits stay until the next SetLayout.
            Rect parent = rectTransform.rect;
            child.anchorMin = new Vector2(0, 1);
            child.anchorMax = new Vector2(0, 1);
            Vector2 sizeDelta = child.sizeDelta;
            Vector3 local = child.localPosition;
            if (axis == 0)
            {
                sizeDelta.x = size;
                local.x = parent.xMin + pos + size * child.pivot.x;
            }
            else
            {
                sizeDelta.y = size;
                local.y = parent.yMax - pos - size * (1 - child.pivot.y);
            }
            child.sizeDelta = sizeDelta;
            child.localPosition = local;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Only UpperLeft and Horizontal exist here, so the corner flips and the vertical
        /// start-axis branches in SetLayout never take effect; Unity has four corners and a
        /// Vertical axis.
        /// </summary>
        public enum Corner { UpperLeft = 0 }
        public enum Axis { Horizontal = 0 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        // Cells in reading order from startCorner along startAxis; columns/rows per the constraint
        // (Flexible: as many columns as fit the width).
        public override void SetLayout()
        {
            List<RectTransform> children = rectChildren;
            int n = children.Count;
            if (n == 0)
            {
                return;
            }
            int cellsX, cellsY;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellsX = Math.Max(1, m_ConstraintCount);
                cellsY = (n + cellsX - 1) / cellsX;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellsY = Math.Max(1, m_ConstraintCount);
                cellsX = (n + cellsY - 1) / cellsY;
            }
            else
            {
                float width = rectTransform.rect.width - m_Padding.horizontal + m_Spacing.x + 0.001f;
                cellsX = Math.Max(1, (int)Math.Floor(width / (m_CellSize.x + m_Spacing.x)));
                cellsY = (n + cellsX - 1) / cellsX;
            }
            int perMainAxis = m_StartAxis == Axis.Horizontal ? cellsX : cellsY;
            int actualX = m_StartAxis == Axis.Horizontal ? Math.Min(cellsX, n) : Math.Min(cellsX, (n + cellsY - 1) / cellsY);
            int actualY = m_StartAxis == Axis.Horizontal ? Math.Min(cellsY, (n + cellsX - 1) / cellsX) : Math.Min(cellsY, n);
            float startX = GetStartOffset(0, actualX * m_CellSize.x + (actualX - 1) * m_Spacing.x);
            float startY = GetStartOffset(1, actualY * m_CellSize.y + (actualY - 1) * m_Spacing.y);
            for (int i = 0; i < n; i++)
            {
                int x = m_StartAxis == Axis.Horizontal ? i % perMainAxis : i / perMainAxis;
                int y = m_StartAxis == Axis.Horizontal ? i / perMainAxis : i % perMainAxis;
                if ((int)m_StartCorner % 2 == 1)
                {
                    x = actualX - 1 - x;
                }
                if ((int)m_StartCorner / 2 == 1)
                {
                    y = actualY - 1 - y;
                }
                SetChildAlongAxis(children[i], 0, startX + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
                SetChildAlongAxis(children[i], 1, startY + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
            }
        }
    }

    public static class LayoutUtility
    {
        // No layout elements here: an item's preferred size is its rect's size.
        public static float GetPreferredWidth(RectTransform rect)
        {
            // Unity instead asks the object's layout elements, so a Text gives its text width, and
            // gives 0 when there are none.
            return rect.rect.width;
        }
    }
}
