// Stand-in for UnityEngine.Gizmos and UnityEngine.GUI (Unity engine): drawing is a no-op.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }
}
