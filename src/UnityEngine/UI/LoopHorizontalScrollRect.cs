/*
 * Horizontal variant of the recycling scroll list. It measures items by width, maps scroll
 * distance to a negative x offset, and adds or removes cells at either end as the viewport edge
 * passes the content edge.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// The custom horizontal loop scroll rect.
    /// </summary>
    [AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
    [DisallowMultipleComponent]
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // Each item's footprint includes the spacing. For example, grid cells 100 wide with
            // spacing of 10 give 110.
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.x;
            }
            else
            {
                size += LayoutUtility.GetPreferredWidth(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return -vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();
            directionSign = +1;
            var gridLayout = content.GetComponent<GridLayoutGroup>();
            // Only grids constrained by row count are supported. Any other constraint is logged,
            // but setup continues.
            if (gridLayout != null && gridLayout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            // A cell is added at the end when the viewport's right edge passes the content's right
            // edge. One is removed when the content overhangs the view by more than threshold.
            bool changed = false;
            // special case: handling move to right begin
            if (viewBounds.max.x > contentBounds.max.x)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // enlarge threshold
                    if (threshold < size)
                    {
                        // Raising the threshold above the new item's size stops that item from
                        // being removed on the next pass. For example, a 110 item lifts the
                        // threshold to 121.
                        threshold = size * 1.1f; // extra 10% to reduce calculate
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                float size = DeleteItemAtEnd();
                if (size > 0)
                {
                    changed = true;
                }
            }

            // The left edge gets the same add-or-remove check on its own, so a single call can
            // change both ends.
            if (viewBounds.min.x < contentBounds.min.x)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    // enlarge threshold
                    if (threshold < size)
                    {
                        threshold = size * 1.1f; // extra 10% to reduce calculate
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                {
                    changed = true;
                }
            }
            return changed;
        }
    }

}
