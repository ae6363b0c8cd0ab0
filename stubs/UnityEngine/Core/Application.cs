// Stand-in for UnityEngine.Application and SystemLanguage (Unity engine).
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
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

        public static void Quit() => Host.Quit = true;
    }
}
