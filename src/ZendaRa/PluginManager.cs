/*
 * Owns the platform services for a single game object: ads, remote ad rates, Google Play Games
 * sign-in and leaderboards, analytics start-up, and in-app billing. Start creates the ads manager,
 * applies the stored ad opt-out and signs in. It then calls InitIab, which builds the product SKU
 * table. Billing results come back through events subscribed in OnEnable. A support event starts
 * an inventory query, and that query consumes owned purchases and copies store prices into the
 * shared product list. Only one purchase can be pending at a time. It is tracked in
 * currentIapProduct, and the success or failure events clear it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace ZendaRa{
	public class PluginManager:MonoBehaviour {
        /// <summary>
        /// Set in Awake, so it points at the most recently awakened instance.
        /// </summary>
        public static PluginManager Instance;

		void Awake(){
			Instance = this;

		}

		const string SkipableVideoPlacement = "video";
		const string RewardVideoPlacement = "rewardedVideo";

		/// <summary>
		/// Only the presence of this PlayerPrefs key matters. Start treats any stored value as "ads
		/// off", so SetDontShowAds can store 0.
		/// </summary>
		static string ShowAdsKey = "DONT_SHOW_ADS";

		bool adsDisable;
        public bool AdsDisable
        {
            get {
                return adsDisable;
            }
        }


		AdsManager adsManager;

        RemoteData remoteData;

        public RemoteData RemoteData
        {
            get
            {
                return remoteData;
            }
        }

		void Start(){
			PluginManagerConfig config = ZendaRaData.Instance.pluginManagerConfig;
			remoteData = new RemoteData();
            // Until the first RemoteSettings update arrives, the three rates keep whatever
            // RemoteData holds. After each update, any key missing on the server falls back to
            // 100.
            RemoteSettings.Updated += delegate
            {
                remoteData.adsStartRate = RemoteSettings.GetInt("adsStartRate", 100);
                remoteData.adsMiddleRate = RemoteSettings.GetInt("adsMiddleRate", 100);
                remoteData.adsEndRate = RemoteSettings.GetInt("adsEndRate", 100);
            };
			adsManager = new AdsManager(config.heyzapPublisherId,config);

			if (PlayerPrefs.HasKey (ShowAdsKey)) {
				//the user turned the ads off
				adsDisable = true;
			}

            PlayGamesClientConfiguration configGoogleService = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();
			PlayGamesPlatform.InitializeInstance(configGoogleService);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            // authenticate user:
            Social.localUser.Authenticate((bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });


            Umeng.Analytics.StartWithAppKeyAndChannelId(config.umengAppKey,config.umengPlatform);

			//show heyzap mediation test suite when configured
			if (config.showHeyzapTestsuit) {
				Heyzap.HeyzapAds.ShowMediationTestSuite();
			}

			//must init google iab bill service
			InitIab ();
		}



		/// <summary>
		/// When ads are turned off, the request is dropped silently and nothing is reported to the
		/// caller.
		/// </summary>
		public void RequestInterstitial(AdsPosition position){
			if (!adsDisable) {
				adsManager.RequestInterstitial (position);
			}
		}

		public void ShowBanner(bool top){
			if (!adsDisable) {
				adsManager.ShowBanner (top);
			}
		}

        /// <summary>
        /// HideBanner does not check adsDisable, so a banner can still be hidden after ads are
        /// turned off.
        /// </summary>
        public void HideBanner()
        {
            adsManager.HideBanner();
        }

		/// <summary>
		/// Rewarded ads ignore adsDisable, so turning ads off does not block opt-in reward videos.
		/// </summary>
		public void ShowRewardAds(Action cb)
		{
            adsManager.ShowRewardAds(cb);
		}

        /// <summary>
        /// The flag takes effect at once, and the key keeps it across restarts.
        /// </summary>
        public void SetDontShowAds()
        {
            adsDisable = true;
            PlayerPrefs.SetInt(ShowAdsKey,0);
        }

		public void ShowLeaderBoard(){
			//show leader board
			PlayGamesPlatform.Instance.ShowLeaderboardUI(ZendaRaData.Instance.pluginManagerConfig.androidLeaderBoardKey);
		}

		public void SubmitScore(int score){
			string LeaderID = ZendaRaData.Instance.pluginManagerConfig.androidLeaderBoardKey;
			// If the player is not signed in, the score is dropped without a retry.
			if (Social.localUser.authenticated)
			{
				Social.ReportScore(score, LeaderID, (bool success) =>
                    {
                        if (success)
                        {
                            Debug.Log("Update Score Success");
                        }
                        else
                        {
                            Debug.Log("Update Score Fail");
                        }
                    });
			}
		}

		//Iab service
		string[] iabIdArray;
		bool iabSupported;

		Dictionary<string, int> productIdIndexDic;
		public bool IabSupported{
			get{
				return iabSupported;
			}
		}

		/// <summary>
		/// Must run before any purchase or query, because both rely on iabIdArray and
		/// productIdIndexDic.
		/// </summary>
		public void InitIab(){
			GoogleIAB.init (ZendaRaData.Instance.pluginManagerConfig.iabKey);
			List<IapProduct> list = GameData.Instance.iapProductList;
			iabIdArray = new string[list.Count];
			productIdIndexDic = new Dictionary<string, int> ();
			//构造配置像商品id数组
			for (int i = 0; i < iabIdArray.Length; i++) {
				// Each SKU is the application identifier plus "." plus the product's iapKey. For
				// example, key "coins" becomes "<identifier>.coins" and maps back to index i. A
				// duplicate iapKey makes Dictionary.Add throw.
				iabIdArray [i] = Application.identifier + "." + list [i].iapKey;
				productIdIndexDic.Add (iabIdArray [i], i);
			}
            // The answer comes back through billingSupportedEvent or billingNotSupportedEvent.
            // Only the supported case goes on to QueryInventory.
            IsIabSupported();
		}

		//查询当前用户的购买记录
		public void QueryInventory(){
			GoogleIAB.queryInventory (iabIdArray);
		}

		//检查是否支持google Iab
		public void IsIabSupported(){
			GoogleIAB.areSubscriptionsSupported ();
		}

		IapProduct currentIapProduct;
		public void BuyProduct(IapProduct product){

			// While a purchase is waiting for its result, further calls are ignored. The SKU is
			// built with the same rule as in InitIab.
			if (currentIapProduct == null) {
				string iapKey = product.iapKey;

				currentIapProduct = product;
				string sku = Application.identifier + "." + iapKey;
				GoogleIAB.purchaseProduct (sku);
			}

		}

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		void OnEnable(){
			//监听google商品服务通知
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			// These subscriptions are paired one-for-one with the removals in OnDisable. This
			// keeps a disabled or destroyed manager from receiving billing callbacks.
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		}

		/// <summary>
		/// Raises the disable event.
		/// </summary>
		void OnDisable(){
			//取消google iab监听
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		}

		/// <summary>
		/// Raises the query inventory failed event event.
		/// </summary>
		/// <param name="error">Error.</param>
		void queryInventoryFailedEvent(string error){
			Debug.Log("-----------query inventory fail: " + error);
		}

		/// <summary>
		/// Raises the query inventory succeeded event handler.
		/// </summary>
		/// <param name="purchases">Purchases.</param>
		/// <param name="skus">Skus.</param>
		void queryInventorySucceededEvent(List<GooglePurchase> purchases,List<GoogleSkuInfo> skus){
			// Every owned purchase is consumed so it can be bought again. Prices are written back
			// by SKU index, and a SKU missing from productIdIndexDic throws KeyNotFoundException.
			List<IapProduct> list = GameData.Instance.iapProductList;

			//消费多余的商品并且取到最新的价格
			for (int i = 0; i < purchases.Count; ++i) {
				//消费查询到的商品
				GoogleIAB.consumeProduct (purchases [i].productId);
			}
			//设置商品价格
			for (int i = 0; i < skus.Count; i++) {
				string productId = skus[i].productId;
				int index = productIdIndexDic [productId];
				// priceAmountMicros is in millionths of the currency unit, so 0.99 arrives as
				// 990000. priceTag keeps the store's formatted string.
				list [index].price = (int)skus[i].priceAmountMicros;
				list [index].priceTag = skus [i].price;
			}
		}

		/// <summary>
		/// Raises the purchase succeeded event event.
		/// </summary>
		/// <param name="purchase">Purchase.</param>
		void purchaseSucceededEvent(GooglePurchase purchase){
			//发布事件购买成功
			Singleton<XJEventManager>.Instance.PostNotification(XJEventType.IapEvent,this,new IapEventArgs(true,currentIapProduct));
			//购买成功消费产品
			GoogleIAB.consumeProduct (purchase.productId);
			// Cleared after the event is posted, so the event still carries the product. Clearing
			// it also lets BuyProduct accept the next purchase.
			currentIapProduct = null;
		}

		/// <summary>
		/// Raises the purchase failed event event.
		/// </summary>
		/// <param name="error">Error.</param>
		/// <param name="response">Response.</param>
		void purchaseFailedEvent(string error,int response){
			//发布购买失败事件
			Singleton<XJEventManager>.Instance.PostNotification(XJEventType.IapEvent,this,new IapEventArgs(false,currentIapProduct));
			// As on success, the product is reported first and then released, so a new purchase
			// can start.
			currentIapProduct = null;
		}
		void billingSupportedEvent() {
			//初始化收费成功
			Debug.Log("----------Bill Is Support");
			iabSupported = true;

			// Prices and leftover purchases are fetched only once billing is confirmed.
			QueryInventory ();
		}
		
		void billingNotSupportedEvent( string error ) {
			//初始化收费服务失败
			Debug.Log("----------Bulling Is Not Support: "+error);
			iabSupported = false;
		}


		public void LogEvent(string category, string action, string lebel, long value) {
		
		}

		public void GameStatiscsData(){

		}


	}
}
