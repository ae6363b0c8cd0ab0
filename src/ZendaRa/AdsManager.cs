/*
 * Shows ads through the Heyzap SDK: interstitials at the start, middle and end of play, each at
 * the rate RemoteData gives for its position; banners; and rewarded videos, whose callback runs
 * only when the video has been watched to its end.
 */
using System;
using Heyzap;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZendaRa
{
    public class AdsManager
    {
        // Runs when the rewarded video now showing completes.
        private Action rewardCallback;

        public AdsManager(string publisherId, PluginManagerConfig config)
        {
            HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
            HZIncentivizedAd.SetDisplayListener((state, tag) =>
            {
                if (state == "incentivized_result_complete" && rewardCallback != null)
                {
                    Action callback = rewardCallback;
                    rewardCallback = null;
                    callback();
                }
                else if (state == "hide" || state == "failed")
                {
                    rewardCallback = null;
                    HZIncentivizedAd.Fetch();
                }
            });
            HZInterstitialAd.Fetch();
            HZIncentivizedAd.Fetch();
        }

        public void RequestInterstitial(AdsPosition position)
        {
            RemoteData remoteData = PluginManager.Instance.RemoteData;
            int rate = position == AdsPosition.GameStart ? remoteData.adsStartRate
                : position == AdsPosition.GameMiddle ? remoteData.adsMiddleRate : remoteData.adsEndRate;
            if ((rate >= 100 || Random.Range(0, 100) < rate) && HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                HZInterstitialAd.Fetch();
            }
        }

        public void ShowBanner(bool top)
        {
            HZBannerShowOptions options = new HZBannerShowOptions();
            options.Position = top ? HZBannerShowOptions.POSITION_TOP : HZBannerShowOptions.POSITION_BOTTOM;
            HZBannerAd.ShowWithOptions(options);
        }

        public void HideBanner()
        {
            HZBannerAd.Hide();
        }

        public void ShowRewardAds(Action callback)
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                rewardCallback = callback;
                HZIncentivizedAd.Show();
            }
            else
            {
                Debug.Log("Rewarded video not ready");
                HZIncentivizedAd.Fetch();
            }
        }
    }
}
