/*
 * The game's enums in ZendaRa: event types, modes, tutorial steps, fight results and pool sizes.
 */
namespace ZendaRa
{
    public enum XJEventType
    {
        GameDataNeedUpdate,
        IapEvent,
        WatchAdsEnd,
        GameStart,
        MovieStage1Finish,
        FightStart,
        FightEndSuccess,
        FightEndFail,
        GameExit,
        CharacterDead,
        CharacterRevive,
        MonsterKilled,
        BossCreate,
        ShootMiss,
        weaponNumUseUp,
        GetWeapon
    }

    public enum GameMode
    {
        PracticeMode,
        BossMode,
        EndlessMode,
        Landscape
    }

    /// <summary>
    /// Coin and Gold are the same cash.
    /// </summary>
    public enum GameCashType
    {
        Gold,
        VideoCoin,
        Coin = Gold
    }

    public enum TeacherStep
    {
        Move,
        FirstAttack,
        Attack
    }

    public enum FailReason
    {
        characterDead,
        weaponUseUp,
        timeOut,
        GameExit
    }

    public enum AdsResult
    {
        None,
        Double,
        Revive
    }

    /// <summary>
    /// Pool sizes.
    /// </summary>
    public enum PoolInfo
    {
        FightEffect = 7
    }
}
