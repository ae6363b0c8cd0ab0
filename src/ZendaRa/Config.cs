/*
 * Shared enums for game settings: ad slots, reward-video channels, camera and scene modes, pool
 * growth, music, fonts, languages, claim timers, load results, sound tones, particles and
 * inventory item status. Most rely on implicit numbering from 0, so inserting a member shifts the
 * value of every later one.
 */
namespace ZendaRa
{
    public enum AdsPosition
    {
        /// <summary>
        /// Explicit values 0 to 2 keep each ad slot's number fixed even if members are reordered.
        /// </summary>
        GameStart = 0,
        GameMiddle = 1,
        GameEnd = 2
    }

    public enum RewardVideoChanel
    {
        NONE,     //do not use this chanel, just a init value for ad settings
        UNITY,
        ADMOB,
        CHARTBOOST
    }
    public enum CameraMode
    {
        None,
        FollowTarget,
        Shake,
        Zoom
    }
    public enum EnterHomeSceneMode
    {
        HomeView,
        ProcticeView,
        ChooseWeaponView
    }

    /// <summary>
    /// None is 0, so it is the value of a default or unset Direction.
    /// </summary>
    public enum Direction
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
    /// <summary>
    /// 场景类型 0--主场景 1 --战斗场景  2 --
    /// </summary>
    public enum SceneType
    {
        HOMESCENE,
        FIGHTSCENE,
        STARTSCENE
    }

    public enum SceneTransitionType
    {
        TILES,
        PIXEL,
        DOOR,
        FADE,
    }

    public enum PoolInflationType
    {
        INCREMENT, // Increment the pool margin by 1 at a time
        DOUBLE     // Double the pool size when margin is hit
    }
    public enum MusicType
    {
        GameMenu,
        GameScene,
        /// <summary>
        /// Max follows the real entries, so its value 2 equals the number of music types only while
        /// new types are added before it.
        /// </summary>
        Max
    }
    /// <summary>
    /// fonttype
    /// </summary>
    public enum FontType
    {
        ARIAL,
        ENGLISH0,
        ENGLISH1,
        ENGLISH2,
        ENGLISH3,
        ENGLISH4,
        ENGLISH5,
        ENGLISH6,
        CHINESE,
        CHINESE1
    }
    /// <summary>
    /// Implicit values run from EN = 0 to TK = 9 in declaration order.
    /// </summary>
    public enum LanguageType
    {
        EN,//0EN,英语
        CN,//1中文
        FR,//FR,法语
        GE,
        IT,
        RU,//俄文
        SP,//SP,西班牙语
        PT,//PT,葡萄 牙语
        TA,//TA,泰语
        TK,//TK,土耳其
    }
    public enum XJOnlineGameDataUpdateMode
    {
        UPDATE,       // Update 
        CLEAR_SERVER, // Clear Server and Update
    }
    public enum ClaimTimerType
    {
        DailyGift,
        RecruitingRefresh,
        SpecialReward,
        SpecialRewardPeriod
    }
    public enum LoadEvenetType
    {
        SUCCESS, //加载成功
        START_LOADING,
        NETWORK_TIMEOUT,    //network连接失败
        SERVER_ERROR,       //服务器出错
    }

    public enum ToneType
    {
        ButtonClick,
        BuyGold,
        EnterClick,
        AutoGun3Attack,
        Axe3Throw,
        PullBow,
        ReduceBlood1,
        ReduceBlood2,
        Revolver3Attack,
        Shotgun,
        Sickle2Throw,
        SickleThrow,
        StoneHit,
        StoneThrow,
        TommyGunAttack,
        SpearThrow,
        ArrowShoot,
        Win,
        Fail,
        EquipWeapon,
        WeaponScrollRect,
        ShotgunStart,
        RevolverStart,
        TommyStart,
        AutoGunStart,
        FootStep,
        /// <summary>
        /// Max is 26, the count of the tones listed above it, and stays equal to that count only if
        /// new tones are added before it.
        /// </summary>
        Max
    }

    public enum ParticleType
    {
        Blood,
        Blood_spurting,
        PistolMuzzleFire,
        SparkyMuzzleFire,
        SideAutoMuzzleFire,
        Clastic,
        Stars
    }

    public enum InventoryItemStatus
    {
        IN_INVENTORY,
        OUT_INVENTORY,
        IN_TARGET_GROUP,
        OUT_TARGET_GROUP,
        DISABLE
    }
}
