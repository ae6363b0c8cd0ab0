// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and TrailRenderer (Unity engine); they keep their fields, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }
}
