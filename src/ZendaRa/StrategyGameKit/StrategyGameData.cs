/*
 * Scriptable object that bundles all of the game's data tables and the player profile, and exposes
 * itself through a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class StrategyGameData : XJScriptableObject
    {
        public static StrategyGameData Instance;
        public StrategyGameProfile profile;
        public CharacterDataConfig characterDataConfig;
        public AttackDataConfig attackDataConfig;
        public List<CharacterComposeData> characterComposeDataList;
        public List<StageData> stageDataList;
        public MissionConfig missionConfig;
        public ColliderBoxConfig colliderBoxConfig;
        public override void Init()
        {
            base.Init();
            // Instance stays null until Init runs. Of the configs held here, only attackDataConfig
            // is initialized in this method.
            Instance = this;
            attackDataConfig.Init();
        }
    }
}
