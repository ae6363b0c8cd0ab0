// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and TrailRenderer (Unity engine); they keep their fields, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }
}
