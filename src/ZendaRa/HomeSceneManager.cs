/*
 * Boots the home scene. Init updates the endless-mode unlock flag in the saved profile,
 * initialises the context and UI managers, and then pushes the main menu context. The unlock
 * checks run before the push, so the flags are already updated when the menu is created.
 */
using UnityEngine;


namespace ZendaRa
{
    public class HomeSceneManager : MonoBehaviour
    {

        public static HomeSceneManager Instance;

        /// <summary>
        /// Static, so it can be set before this object exists; the main menu view reads it in
        /// OnEnter to decide whether to open the weapon overlay.
        /// </summary>
        public static EnterHomeSceneMode enterHomeSceneMode;



        void Awake()
        {
            Instance = this;
        }


        void LoadEventSuccess(LoadEvenetType eventType)
        {
            if (eventType == LoadEvenetType.START_LOADING)
            {
                // START_LOADING is a second route into Init besides Start.
                Init();
            }
            else if (eventType == LoadEvenetType.NETWORK_TIMEOUT)
            {

            }
        }

        void OnDestroy()
        {
            Instance = null;
        }


        void Start()
        {
            Init();

        }

        public void Init()
        {
            UnlockBossOp();
            UnlockEndlessOp();
            //初始化
            ContextManager.Instance.Init();
            UIManager.Instance.Init();

            #region  压入游戏主菜单场景
            ContextManager.Instance.Push(new HomeSceneMainMenuContext());
            #endregion

        }

        void OnEnable()
        {

        }


        void OnDisable()
        {

        }

        public void UnlockBossOp()
        {
            if (GameData.Instance.profileData.IsUnlockBoss == 0)
            {
            }
        }

        public void UnlockEndlessOp()
        {
            if (GameData.Instance.profileData.IsUnlockEndless == 0)
            {
                // Stage "1000" holds the endless unlock rule. Condition -1 unlocks at once, and
                // condition 3 names a boss copy id from 201 to 999. For example, openConditionNum
                // 203 unlocks once CurrBossProcess is above 3, which matches the 200 + progress
                // keying used by the main menu. Any other condition only logs.
                StageData stageData = GameData.Instance.copyDataDictionary["1000"];
                if (stageData.openCondition == -1)
                {
                    GameData.Instance.profileData.IsUnlockEndless = 1;
                }
                else if (stageData.openCondition == 3)
                {
                    int copyId = stageData.openConditionNum;
                    if (copyId >= 201 && copyId < 1000)
                    {
                        if (GameData.Instance.profileData.CurrBossProcess > stageData.openConditionNum - 200)
                        {
                            GameData.Instance.profileData.IsUnlockEndless = 1;
                        }
                    }
                    else
                    {
                        Debug.Log("无尽模式的开启数量（副本id）前提 不是 街机模式副本");
                    }
                }
                else
                {
                    Debug.Log("无尽模式的开启条件不是 -1 也不是 3 可能是配置错误");
                }

            }
            else
            {
                Debug.Log("endless unlocked.............");
            }
        }
    }

}
