// Stand-in for Unity's art asset types (Sprite, Texture, Texture2D, Material, Shader, Font) and TextAnchor (Unity engine); no pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Font : Object { }

    public class Shader : Object
    {
        // No shaders are compiled here: a blank shader named after the one asked for.
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Texture m_MainTexture;
        private Dictionary<string, float> floats;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

        // One pass; setting it up for drawing does nothing here.
        public int passCount { get { return 1; } }

        public bool SetPass(int pass)
        {
            return pass == 0;
        }

        public void SetFloat(string name, float value)
        {
            if (floats == null)
            {
                floats = new Dictionary<string, float>();
            }
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats != null && floats.TryGetValue(name, out v) ? v : 0f;
        }
    }
}
