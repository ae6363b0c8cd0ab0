// Stand-in for LoopScrollRect (the recycling scroll list base) and its LoopScrollPrefabSource.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Makes cells from a Resources prefab and keeps returned ones for reuse.
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;

        [NonSerialized]
        Stack<GameObject> pool = new Stack<GameObject>();

        public virtual GameObject GetObject()
        {
            if (pool == null) pool = new Stack<GameObject>();
            while (pool.Count > 0)
            {
                GameObject cell = pool.Pop();
                if (cell != null)
                {
                    cell.SetActive(true);
                    return cell;
                }
            }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null) throw new ArgumentException("[LoopScrollRect] no cell prefab at " + prefabName);
            return Object.Instantiate(prefab);
        }

        public virtual void ReturnObject(Transform cell, Transform poolParent)
        {
            cell.gameObject.SetActive(false);
            cell.SetParent(poolParent, false);
            pool.Push(cell.gameObject);
        }
    }

    // Shows cells itemTypeStart..itemTypeEnd-1 of totalCount (negative: endless) in content, adding
    // and recycling them as the view moves (a drag moves the content). Along the scroll axis the
    // point at distance a is GetVector(-a), and GetDimension is GetVector's inverse; the content's
    // anchoredPosition is its start edge seen from the view's start edge; cells sit one after
    // another from the content's start. Each cell hears its index through
    // SendMessage("ScrollCellIndex", index).
    public abstract class LoopScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public float threshold = 0;

        [SerializeField]
        protected RectTransform m_Content;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        // The visible window; this object's own rect when not set.
        [SerializeField]
        protected RectTransform m_Viewport;

        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        protected int directionSign = 0;
        protected GridLayoutGroup m_GridLayout = null;

        readonly List<RectTransform> cells = new List<RectTransform>();
        bool filled;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected float contentSpacing
        {
            get { return m_GridLayout != null ? Mathf.Abs(GetDimension(m_GridLayout.spacing)) : 0; }
        }

        // Cells side by side across the scroll axis (a grid's fixed row/column count).
        protected int contentConstraintCount
        {
            get
            {
                if (m_GridLayout == null || m_GridLayout.constraint == GridLayoutGroup.Constraint.Flexible) return 1;
                return Mathf.Max(1, m_GridLayout.constraintCount);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (content != null) m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        // How far the content's start edge lies before the view's start edge.
        float Scrolled
        {
            get { return GetDimension(content.anchoredPosition); }
        }

        public void RefillCells(int offset = 0)
        {
            for (int i = cells.Count - 1; i >= 0; i--) RemoveCell(i);
            int line = contentConstraintCount;
            itemTypeStart = (totalCount >= 0 ? Mathf.Clamp(offset, 0, Mathf.Max(0, totalCount - 1)) : offset) / line * line;
            itemTypeEnd = itemTypeStart;
            content.anchoredPosition -= GetVector(Scrolled);
            filled = true;
            Fill();
        }

        protected float NewItemAtStart()
        {
            if (totalCount >= 0 && itemTypeStart - contentConstraintCount < 0) return 0;
            for (int i = 0; i < contentConstraintCount; i++)
            {
                itemTypeStart--;
                AddCell(itemTypeStart, 0);
            }
            float size = GetSize(cells[0]);
            // The content grows at its start: move it back so the cells on show stay put.
            content.anchoredPosition += GetVector(size);
            Layout();
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (cells.Count <= contentConstraintCount) return 0;
            float size = GetSize(cells[0]);
            for (int i = 0; i < contentConstraintCount; i++)
            {
                RemoveCell(0);
                itemTypeStart++;
            }
            content.anchoredPosition -= GetVector(size);
            Layout();
            return size;
        }

        protected float NewItemAtEnd()
        {
            if (totalCount >= 0 && itemTypeEnd >= totalCount) return 0;
            int count = 0;
            for (int i = 0; i < contentConstraintCount && (totalCount < 0 || itemTypeEnd < totalCount); i++)
            {
                AddCell(itemTypeEnd, cells.Count);
                itemTypeEnd++;
                count++;
            }
            Layout();
            return count > 0 ? GetSize(cells[cells.Count - count]) : 0;
        }

        protected float DeleteItemAtEnd()
        {
            int lastLine = (cells.Count - 1) % contentConstraintCount + 1;
            if (cells.Count <= lastLine) return 0;
            float size = GetSize(cells[cells.Count - 1]);
            for (int i = 0; i < lastLine; i++)
            {
                RemoveCell(cells.Count - 1);
                itemTypeEnd--;
            }
            Layout();
            return size;
        }

        void AddCell(int index, int at)
        {
            GameObject cell = prefabSource.GetObject();
            cell.transform.SetParent(content, false);
            cell.transform.SetSiblingIndex(at);
            cells.Insert(at, (RectTransform)cell.transform);
            cell.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
        }

        void RemoveCell(int at)
        {
            RectTransform cell = cells[at];
            cells.RemoveAt(at);
            prefabSource.ReturnObject(cell, transform);
        }

        // Cells one after another along the axis; a grid on the content places them itself (in
        // sibling order).
        void Layout()
        {
            if (m_GridLayout != null) return;
            float at = 0;
            foreach (RectTransform cell in cells)
            {
                float size = GetSize(cell);
                cell.anchoredPosition = GetVector(-(at + size / 2));
                at += size;
            }
        }

        float ContentLength()
        {
            float length = 0;
            for (int i = 0; i < cells.Count; i += contentConstraintCount) length += GetSize(cells[i]);
            return length;
        }

        // A stretch [from, to] of the scroll axis as bounds in the view's space.
        Bounds AxisBounds(float from, float to)
        {
            Vector2 size = GetVector(to - from);
            return new Bounds(GetVector(-(from + to) / 2), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0));
        }

        float ViewLength()
        {
            Rect r = ViewRect.rect;
            return Mathf.Abs(GetDimension(new Vector2(r.width, r.height)));
        }

        // Adds and recycles cells until the content covers the view (bounded per frame).
        void Fill()
        {
            float view = ViewLength();
            for (int guard = 0; guard < 200; guard++)
            {
                float start = -Scrolled;
                if (!UpdateItems(AxisBounds(0, view), AxisBounds(start, start + ContentLength()))) break;
            }
        }

        // The content may not be dragged past its first or last cell.
        void Clamp()
        {
            float view = ViewLength();
            float scrolled = Scrolled;
            if (totalCount >= 0 && itemTypeEnd >= totalCount)
            {
                scrolled = Mathf.Min(scrolled, ContentLength() - view);
            }
            if (itemTypeStart <= 0 && scrolled < 0) scrolled = 0;
            content.anchoredPosition += GetVector(scrolled - Scrolled);
        }

        protected virtual void LateUpdate()
        {
            if (filled && content != null) Fill();
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!filled || content == null) return;
            content.anchoredPosition += GetVector(GetDimension(eventData.delta));
            Clamp();
            Fill();
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
