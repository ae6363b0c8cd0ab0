using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 游戏的数据
/// </summary>
public class GameData : XJScriptableObject
{
    /// <summary>
    /// 全局静态单例
    /// </summary>
    public static GameData Instance;

    /// <summary>
    /// 游戏模式
    /// </summary>
    [HideInInspector]
    public GameMode gameMode;

    /// <summary>
    /// 玩家的数据
    /// </summary>
    public ProfileData profileData;

    /// <summary>
    /// 角色动作配置(模型暴露接口给数据)
    /// </summary>
    public PlayerAnimationConfig playerAnimationConfig;

    /// <summary>
    /// 数据集合
    /// </summary>
    public DataUnion dataUnion;

    /// <summary>
    /// 武器实体
    /// </summary>
    public List<WeaponData> weaponDataList;
    public Dictionary<string, WeaponData> weaponDataDictionary;

    /// <summary>
    /// npc的规则
    /// </summary>
    public List<NPCData> npcDataList;
    public Dictionary<string, NPCData> npcDataDictionary;

    /// <summary>
    /// 内购商品
    /// </summary>
    public List<IapProduct> iapProductList;
    public Dictionary<string, IapProduct> iapProductDictionary;

    /// <summary>
    /// 游戏世界配置
    /// </summary>
    public GloabalConstantData gloabalConstantData;

    /// <summary>
    /// 关卡 数据
    /// </summary>
    public List<StageData> stageDataList;
    public Dictionary<string, StageData> copyDataDictionary;

    /// <summary>
    /// 子弹数据
    /// </summary>
    public List<ProjectileData> projectileDataList;
    public Dictionary<string, ProjectileData> projectileDataDictionary;

    /// <summary>
    /// 模型actionData
    /// </summary>
    public List<ModelActionData> modelActionDataList;
    public Dictionary<string, ModelActionData> modelActionDataDictionary;

    /// <summary>
    /// 金币数据
    /// </summary>
    public List<CoinData> coinDataList;
    public Dictionary<string, CoinData> coinDataDictionary;

    /// <summary>
    /// buff数据
    /// </summary>
    public List<BuffData> buffDataList;
    public Dictionary<string, BuffData> buffDataDictionary;

    /// <summary>
    /// 攻击数据
    /// </summary>
    public List<AttackData> attackDataList;
    public Dictionary<string, AttackData> attackDataDictionary;

    /// <summary>
    /// 攻击盒子数据
    /// </summary>
    public List<DamageBoxData> explosionBoxDataList;
    public Dictionary<string, DamageBoxData> explosionBoxDataDictionary;

    /// <summary>
    /// 初始化函数
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;

        profileData.Init();

        weaponDataDictionary = weaponDataList.ToDictionary(dd => dd.weaponId, dd => dd);

        npcDataDictionary = npcDataList.ToDictionary(dd => dd.npcId, dd => dd);

        iapProductDictionary = iapProductList.ToDictionary(dd => dd.id, dd => dd);

        copyDataDictionary = stageDataList.ToDictionary(dd => dd.id, dd => dd);

        projectileDataDictionary = projectileDataList.ToDictionary(dd => dd.id, dd => dd);

        modelActionDataDictionary = modelActionDataList.ToDictionary(dd => dd.actionId, dd => dd);

        coinDataDictionary = coinDataList.ToDictionary(dd => dd.id, dd => dd);

        buffDataDictionary = buffDataList.ToDictionary(dd => dd.id, dd => dd);

        attackDataDictionary = attackDataList.ToDictionary(dd => dd.id, dd => dd);

        explosionBoxDataDictionary = explosionBoxDataList.ToDictionary(dd => dd.id, dd => dd);

        for (int i = 0; i < weaponDataList.Count; i++)
        {
            weaponDataList[i].Init();
        }
    }

    /// <summary>
    /// 数据集合
    /// </summary>
    [System.Serializable]
    public class DataUnion
    {
        #region 游戏状态相关参数

        /// <summary>
        /// 当前生存模式关卡进度
        /// </summary>
        [HideInInspector]
        public int survivalProcessNum;

        /// <summary>
        /// 当前boss模式关卡进度
        /// </summary>
        [HideInInspector]
        public int bossProcessNum;

        /// <summary>
        /// 当前训练模式高分
        /// </summary>
        [HideInInspector]
        public int currProcticeMark;

        /// <summary>
        /// 当前关卡的主角
        /// </summary>
        [HideInInspector]
        public Character mainCharacter;

        /// <summary>
        /// 当前进入关卡的进度
        /// </summary>
        [HideInInspector]
        public int currEnterProcess;

        /// <summary>
        /// 当前需要提供的金币奖励
        /// </summary>
        [HideInInspector]
        public int currCoinReward;

        #endregion "游戏状态相关参数"
        #region 相机设置

        /// <summary>
        /// 相机随动配置
        /// </summary>
        public CameraMoveToPlayerConfig cameraMoveConfig;

        /// <summary>
        /// 教学关的步骤
        /// </summary>
        [HideInInspector]
        public TeacherStep teacherStep;

        /// <summary>
        /// 防止武器图标的是否启用
        /// </summary>
        public Dictionary<string, string> weaponImagList;

        /// <summary>
        /// 失败原因
        /// </summary>
        [HideInInspector]
        public FailReason failReason;
        /// <summary>
        /// 当前无尽模式，击杀数量
        /// </summary>
        [HideInInspector]
        public int currEndlessKillNum;
        /// <summary>
        /// 上一次启用的武器类型
        /// </summary>
        public int enableWeaponIndex;

        /// <summary>
        /// 上次广告播放结果
        /// </summary>
        public AdsResult adsResult;
        /// <summary>
        /// 第一次播放视频完没有
        /// </summary>
        public bool isWatchFirstStageMovie;

        #endregion "相机设置"
    }
}
