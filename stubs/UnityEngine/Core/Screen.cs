// Stand-in for UnityEngine.Screen (Unity engine): the size the host sets.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; internal set; } = 1370;

        public static int height { get; internal set; } = 768;

        public static int sleepTimeout { get; set; } = -2;
    }
}
