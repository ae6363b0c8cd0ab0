// Stand-in for Unity's art asset types (Sprite, Texture, Texture2D, Material, Shader, Font) and TextAnchor (Unity engine); no pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleCenter }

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
        [SerializeField] private Texture m_MainTexture;
        private Dictionary<string, float> floats;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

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
    }
}
