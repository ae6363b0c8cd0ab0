// Stand-in for UnityEngine.RemoteSettings (Unity engine): no remote service, so defaults only.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        // Never raised: there are no remote settings to arrive.
        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }
    }
}
