// Stand-in for UnityEngine.Application and SystemLanguage (Unity engine).
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10
    }

    public class Application
    {
        // Set by Host.Reset to its data folder.
        public static string persistentDataPath { get; internal set; } = Environment.CurrentDirectory;

        public static string identifier => "com.example.zendara";

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        // Nothing is opened: the address is logged.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
