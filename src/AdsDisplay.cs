/*
 * Shows the player's video-coin count on a text label and uses a button to play a rewarded ad that
 * adds one video coin when it finishes. The label refreshes on start, on enable and whenever the
 * profile's videoCoinRefreshEvent fires.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
public class AdsDisplay : MonoBehaviour
{

    public Text videoText;
    public Button watchAdsBtn;

    void Start()
    {
        Refresh();
        // Clearing all listeners first leaves WatchAds as the only click handler.
        watchAdsBtn.onClick.RemoveAllListeners();
        watchAdsBtn.onClick.AddListener(WatchAds);
    }

    void WatchAds()
    {
        PluginManager.Instance.ShowRewardAds(AdsFinshed);

    }
    void AdsFinshed()
    {
        GameData.Instance.profileData.VideoCoin += 1;
        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.WatchAdsEnd, this, System.EventArgs.Empty);
    }
    public void Refresh()
    {
        if (videoText != null)
        {
            videoText.text = GameData.Instance.profileData.VideoCoin.ToString();
        }
       
    }
    private void OnEnable()
    {
        Refresh();
        GameData.Instance.profileData.videoCoinRefreshEvent += Refresh;
    }
    private void OnDisable()
    {
        // The unsubscribe is skipped if GameData is already gone.
        if (GameData.Instance != null)
        {
            GameData.Instance.profileData.videoCoinRefreshEvent -= Refresh;
        }
    }

}
