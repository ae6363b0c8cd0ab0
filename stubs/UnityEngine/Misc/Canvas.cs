// Stand-in for UnityEngine.Canvas and RenderMode (Unity engine UI); nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // The outermost canvas this one sits in (itself when it has no canvas above).
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }

        // Screen pixels per canvas unit: set by a CanvasScaler on a screen-space canvas, else 1.
        public float scaleFactor
        {
            get
            {
                if (m_RenderMode == RenderMode.WorldSpace)
                {
                    return 1f;
                }
                UI.CanvasScaler scaler = GetComponent<UI.CanvasScaler>();
                return scaler != null && scaler.enabled ? scaler.ComputeScaleFactor() : 1f;
            }
        }
    }
}
