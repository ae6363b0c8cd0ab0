// Stand-in for UnityEngine.UI.ScrollRect (Unity engine UI): a drag moves the content, with Unity's elastic limits and inertia.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Always moves elastically. Unlike Unity's ScrollRect, it has no movement-type choice, no
    /// scroll-wheel handling, no scrollbars and no onValueChanged.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private RectTransform m_Viewport;

        private Vector2 m_DragDelta;
        private Vector2 m_ContentStartPosition;
        private Vector2 m_Velocity;
        private Vector2 m_PrevPosition;
        private bool m_Dragging;

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            // Unlike Unity, which zeroes the velocity on press, speed left from coasting carries
            // into the first velocity blend in LateUpdate while dragging.
            m_DragDelta = Vector2.zero;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        // The content follows the pointer's travel since the drag began (screen pixels turned into
        // the content's units); past the limits the rect gives way less and less.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            // Pointer travel is summed from per-event deltas; Unity instead maps the current
            // pointer position into the view rect through the camera and compares it with the
            // press point.
            m_DragDelta += eventData.delta;
            Vector2 position = m_ContentStartPosition + ScreenToContent(m_DragDelta);
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            Vector2 size = viewRect.rect.size;
            position.x -= RubberDelta(offset.x, size.x);
            position.y -= RubberDelta(offset.y, size.y);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
        }

        // After release: spring back inside the limits (elastic) or coast with decaying velocity
        // (inertia). Unscaled time, as Unity's ScrollRect uses.
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float v = m_Velocity[axis];
                    if (offset[axis] != 0)
                    {
                        position[axis] = SmoothDamp(position[axis], position[axis] + offset[axis], ref v, m_Elasticity, dt);
                    }
                    else if (m_Inertia)
                    {
                        v *= (float)Math.Pow(m_DecelerationRate, dt);
                        position[axis] += v * dt;
                    }
                    else
                    {
                        v = 0;
                    }
                    m_Velocity[axis] = Math.Abs(v) < 1 ? 0 : v;
                }
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && dt > 0)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10);
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = current.x;
            }
            if (!m_Vertical)
            {
                position.y = current.y;
            }
            if (position != current)
            {
                m_Content.anchoredPosition = position;
            }
        }

        // Screen pixels -> units of the content's parent: the root canvas scale and the scales
        // between the canvas and that parent.
        Vector2 ScreenToContent(Vector2 screenDelta)
        {
            float scale = 1f;
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                Canvas root = canvas.rootCanvas;
                scale = root.scaleFactor;
                Transform parent = m_Content.parent != null ? m_Content.parent : m_Content;
                for (Transform t = parent; t != null && t != root.transform; t = t.parent)
                {
                    // Only the x scale counts, for both axes, and rotation is ignored; Unity maps
                    // the pointer through the view's full transform and camera.
                    scale *= t.localScale.x;
                }
            }
            return scale == 0f ? Vector2.zero : screenDelta / scale;
        }

        // View and content rects in the view's space. False when either has no size (a prefab
        // that gives no layout): then there are no limits.
        bool GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            RectTransform view = viewRect;
            Rect v = view.rect;
            viewMin = new Vector2(v.xMin, v.yMin);
            viewMax = new Vector2(v.xMax, v.yMax);
            contentMin = contentMax = Vector2.zero;
            if (m_Content == null)
            {
                return false;
            }
            Rect c = m_Content.rect;
            if (v.width <= 0 || v.height <= 0 || c.width <= 0 || c.height <= 0)
            {
                return false;
            }
            contentMin = new Vector2(float.MaxValue, float.MaxValue);
            contentMax = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3(i < 2 ? c.xMin : c.xMax, i % 2 == 0 ? c.yMin : c.yMax, 0);
                Vector2 p = view.InverseTransformPoint(m_Content.TransformPoint(corner));
                contentMin = Vector2.Min(contentMin, p);
                contentMax = Vector2.Max(contentMax, p);
            }
            // Content smaller than the view counts as view-sized, placed by its pivot (as in Unity).
            Vector2 pivot = m_Content.pivot;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = (viewMax[axis] - viewMin[axis]) - (contentMax[axis] - contentMin[axis]);
                if (excess > 0)
                {
                    contentMin[axis] -= excess * pivot[axis];
                    contentMax[axis] += excess * (1 - pivot[axis]);
                }
            }
            return true;
        }

        // How far the content, moved by delta, must shift back to stay within the view.
        protected Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            Vector2 vMin, vMax, cMin, cMax;
            if (!GetBounds(out vMin, out vMax, out cMin, out cMax))
            {
                return offset;
            }
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !m_Horizontal : !m_Vertical)
                {
                    continue;
                }
                float minOffset = vMin[axis] - (cMin[axis] + delta[axis]);
                float maxOffset = vMax[axis] - (cMax[axis] + delta[axis]);
                if (minOffset < -0.001f)
                {
                    offset[axis] = minOffset;
                }
                else if (maxOffset > 0.001f)
                {
                    offset[axis] = maxOffset;
                }
            }
            return offset;
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            if (overStretching == 0 || viewSize <= 0)
            {
                return 0;
            }
            return (1 - 1 / (Math.Abs(overStretching) * 0.55f / viewSize + 1)) * viewSize * Math.Sign(overStretching);
        }

        // Unity's critically damped spring (Mathf.SmoothDamp without a speed limit).
        static float SmoothDamp(float current, float target, ref float velocity, float smoothTime, float dt)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * dt;
            velocity = (velocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if ((target - current > 0f) == (output > target))
            {
                output = target;
                velocity = 0f;
            }
            return output;
        }
    }
}
