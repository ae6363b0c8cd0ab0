/*
 * Sets up the game at startup as a persistent singleton that stays loaded across scenes. Start
 * runs DoInitFramework, which loads each data asset in order, sets the clock from the server or
 * the device, then adds the sound, effect, claim timer, scene and plugin managers. It raises
 * progress from 0 to 1 along the way and reports through loadEvent. A server failure or timeout
 * returns early, so none of the managers are added. It also stores the rate-us and notification
 * switches in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

namespace ZendaRa
{
    public class ZendaRaFramework : MonoBehaviour
    {
        /// <summary>
        /// The limit is in seconds and is counted by adding up Time.deltaTime.
        /// </summary>
        const int NETWORK_TIMEOUT = 20;

        public static string KEY_ALLOW_RATE_US = "allow_rate_us";

        public static ZendaRaFramework Instance;

        /// <summary>
        /// Goes from 0 to 1 over DoInitFramework: 0.1 for data, 0.4 for time, and 0.1 for each of
        /// five managers.
        /// </summary>
        public float progress;

        

        [Tooltip("使用服务器时间，发布的时候选中")]
        public bool useServerTime;

        

        // 介绍游戏并且要求评价
        private bool allowRateusPopup;

        /// <summary>
        /// 可以对外使用的消息提示开关
        /// </summary>
        private bool notificationSwitch;

        public string[] gameDataToLoad;

        /// <summary>
        /// Invoked with SUCCESS after startup, or with NETWORK_TIMEOUT or SERVER_ERROR when the
        /// server time request fails.
        /// </summary>
        public System.Action<LoadEvenetType> loadEvent;
        
        /// <summary>
        /// 初始化游戏的框架数据
        /// </summary>
        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            Application.targetFrameRate = 30;
            
            progress = 0;
        }

        public static ZendaRaFramework Create(string path)
        {
            if (Instance != null)
            {
                // Destroy takes effect at the end of the frame. Instance is set again by the new
                // copy's Awake.
                Destroy(Instance.gameObject);
                Instance = null;
            }

            // Loads and clones the framework prefab at path and returns the component found on the
            // clone.
            var prefab = Resources.Load<GameObject>(path);
            var obj = GameObject.Instantiate(prefab);
            DontDestroyOnLoad(obj);
            return obj.GetComponent<ZendaRaFramework>();
        }
           

        public bool AllowRateusPopup
        {
            set
            {
                // Saves the choice as 1 or 0 so it carries over to the next session.
                if (value)
                {
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 0);
                }
                allowRateusPopup = value;
            }
            get
            {
                return allowRateusPopup;
            }
        }

        void Start()
        {
            InitNotificationStatus();
            StartCoroutine(DoInitFramework());
            Utility.DeviceAspect = (float)Screen.width / Screen.height;
        }

        public void InitGlobalValue()
        {
            // 设置五天播放的提示
            if (!PlayerPrefs.HasKey(KEY_ALLOW_RATE_US))
            {
                PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
            }

            var allowRate = PlayerPrefs.GetInt(KEY_ALLOW_RATE_US);
            if (allowRate == 0)
            {// 玩家是否拒绝过评价了（）
                allowRateusPopup = false;
            }
            else
            {
                // 是否连续签到4次了？
                ClaimTimerObject dailyCoinClaimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.DailyGift);
                if (dailyCoinClaimTimer.ContinuePeriods >= 4)
                {
                    // Turns the popup on only after four or more periods in a row; otherwise the
                    // field keeps its current value.
                    allowRateusPopup = true;
                }
            }
        }

        // 对外消息提示开关
        public bool NotificationSwitch
        {
            set
            {
                notificationSwitch = value;
                if (notificationSwitch)
                {
                    PlayerPrefs.SetInt("notification", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("notification", 0);
                }
            }

            get
            {
                return notificationSwitch;
            }
        }
        void InitNotificationStatus()
        {
            // Notifications default to on when no value has been stored yet.
            if (!PlayerPrefs.HasKey("notification"))
            {
                PlayerPrefs.SetInt("notification", 1);
                notificationSwitch = true;
            }
            else
            {
                notificationSwitch = PlayerPrefs.GetInt("notification") == 0 ? false : true;
            }
        }

        IEnumerator DoInitFramework()
        {
            // Each path has to name an XJScriptableObject asset. Its Init runs before the next
            // path loads, so assets load one at a time in array order.
            foreach (var path in gameDataToLoad)
            {
                ResourceRequest request = Resources.LoadAsync(path);
                yield return request;
                var dataAsset = request.asset as XJScriptableObject;
                dataAsset.Init();
                // Spreads 0.1 of progress over the paths; with 4 paths, each adds 0.025.
                progress += 0.1f / gameDataToLoad.Length;
            }

            // Frees assets that were loaded but are no longer referenced after the data assets
            // have been set up.
            Resources.UnloadUnusedAssets();

            // 时间管理
            TimeManager timeManager = gameObject.AddComponent<TimeManager>();
            if (useServerTime)
            {//选中的话服务器时间才会生效
                float networkTimer = 0.0f;
                bool timeOut = false;
                WWW wwwTime = Singleton<WebServerConnecter>.Instance.GetTimeStamp();
                // Polls once a frame and gives up after more than NETWORK_TIMEOUT seconds of
                // accumulated frame time.
                while (!wwwTime.isDone)
                {
                    if (networkTimer > NETWORK_TIMEOUT)
                    {
                        timeOut = true;
                        break;
                    }
                    networkTimer += Time.deltaTime;
                    yield return null;
                }

                if (timeOut)
                {// 网络超时了
                    wwwTime.Dispose();
                    if (null != loadEvent)
                    {
                        loadEvent(LoadEvenetType.NETWORK_TIMEOUT);
                    }
                    // Ends startup without adding the remaining managers.
                    yield break;
                }

                // An error message or an empty body both count as a server error.
                if (!string.IsNullOrEmpty(wwwTime.error) || string.IsNullOrEmpty(wwwTime.text))
                {
                    wwwTime.Dispose();
                    if (null != loadEvent)
                    {
                        loadEvent(LoadEvenetType.SERVER_ERROR);
                    }
                    yield break;
                }
                else
                {
                    WebDataModel.TimestampModel timeModel = JsonUtility.FromJson<WebDataModel.TimestampModel>(wwwTime.text);
                    if (timeModel.status)
                    { // 获取成功
                        timeManager.TimeStamp = timeModel.time;
                    }
                    else
                    { // 获取服务器时间失败
                        // Falls back to whole seconds since TimeManager.TimeZeroPoint on the
                        // device clock. Convert.ToInt32 rounds the value and throws if it is
                        // outside the int range.
                        timeManager.TimeStamp = System.Convert.ToInt32((System.DateTime.Now - TimeManager.TimeZeroPoint).TotalSeconds);
                    }
                }
            }
            else
            {
                timeManager.TimeStamp = System.Convert.ToInt32((System.DateTime.Now - TimeManager.TimeZeroPoint).TotalSeconds);
            }
            progress += 0.4f;
            
            // 声音管理
            gameObject.AddComponent<AudioManager>();
            progress += 0.1f;
            // 粒子特效管理
            gameObject.AddComponent<ParticleManager>();
            progress += 0.1f;
            // 领取计时器
            gameObject.AddComponent<ClaimTimerHelper>();
            progress += 0.1f;
            // 场景管理
            gameObject.AddComponent<SMSceneManager>();
            progress += 0.1f;
            // 插件管理
            gameObject.AddComponent<PluginManager>();
            progress += 0.1f;

            // 等一帧，让所有的Instance加载完成
            yield return new WaitForEndOfFrame();


            // 加载成功，发送事件
            if (null != loadEvent)
            {
                loadEvent(LoadEvenetType.SUCCESS);
                Debug.Log("SUCCESS");
            }
        }
    }
}
