// Stand-in for the Heyzap ads SDK (HeyzapAds, HZInterstitialAd, HZBannerAd, HZIncentivizedAd): logs what is asked.
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        internal static bool started;

        /// <summary>
        /// The publisher id is ignored and no SDK is started; the real call initializes Heyzap with
        /// that id.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            started = true;
            Debug.Log("Heyzap: start, options " + options);
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Heyzap: show mediation test suite");
        }
    }

    public class HZInterstitialAd
    {
        public static void Fetch()
        {
            Debug.Log("Heyzap: fetch interstitial");
        }

        // The stand-in always has an ad ready once the SDK is started.
        public static bool IsAvailable()
        {
            return HeyzapAds.started;
        }

        public static void Show()
        {
            Debug.Log("Heyzap: show interstitial");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            Debug.Log("Heyzap: show banner at " + showOptions.Position);
        }

        public static void Hide()
        {
            Debug.Log("Heyzap: hide banner");
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            Debug.Log("Heyzap: fetch rewarded video");
        }

        /// <summary>
        /// Like the interstitial, this is true once started, with no fetch needed, whereas the real
        /// SDK reports whether a fetched video is ready.
        /// </summary>
        public static bool IsAvailable()
        {
            return HeyzapAds.started;
        }

        // The video is watched to its end: the listener hears show, the completed result and hide.
        public static void Show()
        {
            Debug.Log("Heyzap: show rewarded video");
            string[] states = HeyzapAds.started
                ? new string[] { "show", "incentivized_result_complete", "hide" }
                : new string[] { "failed" };
            NextFrame.Run(() =>
            {
                foreach (string state in states)
                {
                    if (listener != null) listener(state, "default");
                }
            });
        }
    }
}
