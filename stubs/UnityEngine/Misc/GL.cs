// Stand-in for UnityEngine.GL (Unity engine low-level drawing): every call is a no-op, nothing is drawn.
namespace UnityEngine
{
    public static class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadIdentity() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord3(float x, float y, float z) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
