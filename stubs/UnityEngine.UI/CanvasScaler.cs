// Stand-in for UnityEngine.UI.CanvasScaler (Unity engine UI): works out the canvas scale from the screen size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] private float m_MatchWidthOrHeight;

        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

        // Unity's rule: with ScaleWithScreenSize, blend the width and height ratios in log2 space
        // by matchWidthOrHeight (1370x768 reference on a 1370x768 screen gives 1).
        internal float ComputeScaleFactor()
        {
            if (m_UiScaleMode == ScaleMode.ConstantPixelSize)
            {
                return m_ScaleFactor;
            }
            if (m_UiScaleMode == ScaleMode.ConstantPhysicalSize || m_ReferenceResolution.x <= 0 || m_ReferenceResolution.y <= 0)
            {
                return 1f;
            }
            float w = Screen.width / m_ReferenceResolution.x;
            float h = Screen.height / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return System.Math.Min(w, h);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(w, h);
                default:
                    return System.MathF.Pow(2, Mathf.Lerp(System.MathF.Log2(w), System.MathF.Log2(h), m_MatchWidthOrHeight));
            }
        }
    }
}
