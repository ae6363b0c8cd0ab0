/*
 * Serializable records and one data asset that together hold the game's configuration: particles,
 * claim timers, scene names and transitions, plugin setup, UI resource paths, and fonts.
 * ZendaRaData publishes itself as the static Instance when its Init runs during startup loading.
 * The small [Serializable] classes only nest inside it, so Unity can edit and save them with the
 * asset.
 */
using System;
using UnityEngine;

namespace ZendaRa
{
    [Serializable]
    public class DailyGiftInfo
    {
        public int day;

        public int coinCount;
    }

    [Serializable]
    public class SpecialRewardInfo : IapProduct
    {
        public int gold;
        public int silver;
    }

    [Serializable]
    public class ParticleObject
    {
        public ParticleType particleType;
        public string path;
        public bool notDestroy;
    }

    [Serializable]
    public class SceneTypeToName
    {
        public SceneType sceneType;
        public string sceneName;
    }

    [Serializable]
    public class SceneTransition
    {
        public SceneTransitionType transitionType;
        public string prefabPath;
    }

    [Serializable]
    public class SceneTypeToSceneTransition
    {
        public SceneType sceneType;
        public SceneTransitionType transition;
    }

    [Serializable]
    public class SceneTransitionConfig
    {
        /// <summary>
        /// These three arrays work as lookup pairs linking scene types to scene names, transition
        /// types to prefab paths, and scene types to transitions.
        /// </summary>
        public SceneTypeToName[] sceneTypeToNameArray;
        public SceneTransition[] transitionArray;
        public SceneTypeToSceneTransition[] sceneToTransitionArray;
    }

    [Serializable]
    public class VideoAdsObject
    {
        public string androidAppId;
        public string iosAppId;
    }

    [Serializable]
    public class UIConfig
    {
        public string name;
        public string resoucePath;
    }

    [Serializable]
    public class FontObject
    {
        public FontType fontType;
        public Font font;
    }

    [Serializable]
    public class FontConfig
    {
        public Font defaultFont;
        /// <summary>
        /// Holds per-type font entries, with defaultFont stored separately.
        /// </summary>
        public FontObject[] fontObjectArray;
    }

    public class ZendaRaData : XJScriptableObject
    {
        /// <summary>
        /// Stays null until the asset's Init has run during startup loading.
        /// </summary>
        public static ZendaRaData Instance;

        public ParticleObject[] particleObjectArray;
        public ClaimTimerObject[] claimTimerArray;
        public SceneTransitionConfig sceneTransitionConfig;
        public PluginManagerConfig pluginManagerConfig;
        public string timeServerUrl;
        public UIConfig[] uiConfig;
        public FontConfig fontConfig;
        public override void Init()
        {
            // Calls the base Init first, then publishes this asset as Instance.
            base.Init();
            Instance = this;
        }
    }
}
