// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): logs what is asked.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// Only logs and ignores appKey; nothing is sent to Umeng.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng: start, channel " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("Umeng: log enabled " + value);
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng: start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng: finish level " + level);
        }
    }
}
