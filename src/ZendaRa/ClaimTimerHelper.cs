/*
 * Tracks cooldown timers for periodic rewards by storing each slot's last claim time and a claim
 * counter in PlayerPrefs, under keys built from its slot name. ClaimTimerHelper builds a per-type
 * lookup from the configured timer array the first time any timer is requested, and initializes
 * each timer it keeps. Init must run before Refresh, Claim or GetTimeToClaim, because it builds
 * the keys they read. IsReady and ContinuePeriods change only when Refresh runs, not on Claim.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    [Serializable]
    public class ClaimTimerObject
    {
        private static int SecondsOfDay = 24 * 60 * 60;
        
        public ClaimTimerType timerType;

        public string slotName;

        public int period;

        public bool startAvailable;
        

        private bool isReady;

        private string keyTimeStamp;
        
        private string keyContinuePeriods;

        private int continuePeriods;

        public ClaimTimerObject()
        {
        }

        public bool IsReady
        {
            get { return isReady; }
        }

        public int ContinuePeriods
        {
            get { return continuePeriods; }
        }
        
        public void Init()
        {
            keyTimeStamp = slotName + "_time_stamp";
            keyContinuePeriods = slotName + "_continue_periods";
            
            int timestamp = TimeManager.Instance.TimeStamp;
            if (!PlayerPrefs.HasKey(keyTimeStamp))
            {
                int time;
                if (startAvailable)
                {
                    // Backdating the stamp by one full period makes the timer report ready on its
                    // first Refresh.
                    time = timestamp - period;

                    PlayerPrefs.SetInt(keyTimeStamp, time);
                }
                else
                {
                    time = timestamp;

                    PlayerPrefs.SetInt(keyTimeStamp, time);
                }
            }

            if (PlayerPrefs.HasKey(keyContinuePeriods))
            {
                continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
            }
            else
            {
                // A value of -1 means the slot has never been claimed, so the first Claim stores
                // 0.
                continuePeriods = -1;
            }
        }

        public void Refresh()
        {
            int timestamp = TimeManager.Instance.TimeStamp;
            int lastClaimTime = PlayerPrefs.GetInt(keyTimeStamp);

            int offset = timestamp - lastClaimTime;
            // The timer is ready once a full period has elapsed. For example, with a period of
            // 3600, exactly 3600 elapsed seconds already counts as ready.
            if (offset >= period)
            {
                isReady = true;
            }
            else
            {
                isReady = false;
            }
            
            if (PlayerPrefs.HasKey(keyContinuePeriods))
            {
                continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
            }
            else
            {
                continuePeriods = -1;
            }
        }

        public void Claim()
        {
            PlayerPrefs.SetInt(keyTimeStamp, TimeManager.Instance.TimeStamp);

            PlayerPrefs.SetInt(keyContinuePeriods, continuePeriods + 1);
        }
        

        public int GetTimeToClaim()
        {
            int timestamp = TimeManager.Instance.TimeStamp;
            int lastClaimTime = PlayerPrefs.GetInt(keyTimeStamp);

            // For example, a period of 3600 claimed 1000 seconds ago leaves 2600. Overdue timers
            // report 0 instead of a negative value.
            int remain = period - (timestamp - lastClaimTime);
            return (remain > 0) ? remain : 0;
        }
    }

    [AddComponentMenu("")]
    [DisallowMultipleComponent]
    public class ClaimTimerHelper : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and
        /// after it is destroyed.
        /// </summary>
        public static ClaimTimerHelper Instance;

        private Dictionary<ClaimTimerType, ClaimTimerObject> timerDic;

        private bool isInit;

        private void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public ClaimTimerObject GetClaimTimer(ClaimTimerType type)
        {
            if (!isInit)
            {
                timerDic = new Dictionary<ClaimTimerType, ClaimTimerObject>();
                
                var timers = ZendaRaData.Instance.claimTimerArray;
                for (int index = 0; index < timers.Length; index++)
                {
                    ClaimTimerType timerType = timers[index].timerType;
                    // A later entry with a type already seen is skipped and never initialized, so
                    // the first entry for each type wins.
                    if (timerDic.ContainsKey(timerType))
                    {
                        Debug.Log("Timer已经被添加，类型：" + timerType);
                        continue;
                    }
                    timers[index].Init();
                    
                    timerDic.Add(timerType, timers[index]);
                }

                isInit = true;
            }

            if (timerDic.ContainsKey(type))
            {
                return timerDic[type];
            }
            // An unknown type returns null, so callers must check the result.
            Debug.Log("类型：" + type + " 不存在");
            return null;
        }
    }
}
