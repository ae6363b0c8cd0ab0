/*
 * Keeps the player's saved profile in a protobuf file: coin balances, current weapon, best
 * practice score, unlock flags, progress and endless kills. Each property setter stores its value
 * and, where it has a callback with a handler attached, raises it, then rewrites the whole file.
 * ReadFromProtobuf fills the fields directly, so loading fires no callbacks and writes nothing
 * back.
 */
using System;
using System.IO;
using Google.Protobuf;
using UnityEngine;

/// <summary>
/// 玩家的存档数据，包括金币、解锁状态、关卡进度等
/// </summary>
[Serializable]
public class ProfileData : ZendaRaObject
{
    /// <summary>
    /// 索引
    /// </summary>
    public string id;

    /// <summary>
    /// 玩家当前的币数，用于购买一些充值过的物品
    /// </summary>
    [SerializeField]
    private int coin;

    /// <summary>
    /// 玩家当前的视频币
    /// </summary>
    [SerializeField]
    private int videoCoin;

    /// <summary>
    /// 当前使用的武器id
    /// </summary>
    [SerializeField]
    private string currWeaponId;

    /// <summary>
    /// 练习模式的最高分
    /// </summary>
    [SerializeField]
    private int practiceMaxMark;

    /// <summary>
    /// 生存模式是否解锁
    /// </summary>
    [SerializeField]
    private int isUnlockSurvival;

    /// <summary>
    /// boss模式是否解锁
    /// </summary>
    [SerializeField]
    private int isUnlockBoss;

    /// <summary>
    /// 无尽模式是否解锁
    /// </summary>
    [SerializeField]
    private int isUnlockEndless;

    /// <summary>
    /// 解锁的最大进度
    /// </summary>
    [SerializeField]
    private int currSurvivalProcess;

    /// <summary>
    /// 解锁的最大进度
    /// </summary>
    [SerializeField]
    private int currBossProcess;

    /// <summary>
    /// 无尽模式杀死的人数
    /// </summary>
    [SerializeField]
    private int endlessKillCount;

    /// <summary>
    /// 是否购买过广告
    /// </summary>
    [SerializeField]
    private int buyADS;

    /// <summary>
    /// 金币的刷新事件
    /// </summary>
    public Action goldRefreshEvent;

    /// <summary>
    /// 视频币的刷新事件
    /// </summary>
    public Action videoCoinRefreshEvent;

    /// <summary>
    /// 去广告的刷新事件
    /// </summary>
    public Action adsRefreshEvent;

    /// <summary>
    /// 练习模式最高分的刷新事件
    /// </summary>
    public Action practiceMaxMarkEvent;

    /// <summary>
    /// 对象初始化
    /// </summary>
    public override void Init()
    {

        // The key is the runtime type name joined to id by an underscore, for example
        // ProfileData_1 for id "1"; id must be set before Init, and a subclass yields a different
        // key.
        InitProtobuf(GetType().Name + "_" + id);

    }

    #region 属性访问

    /// <summary>
    /// Setting Coin, even to the same value, raises goldRefreshEvent before saving, so handlers
    /// read the new balance; if a handler throws, the save is skipped.
    /// </summary>
    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            if (goldRefreshEvent != null)
            {
                goldRefreshEvent();
            }
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// Same order as Coin: store, notify through videoCoinRefreshEvent, then save the full profile.
    /// </summary>
    public int VideoCoin
    {
        get { return videoCoin; }
        set
        {
            videoCoin = value;
            if (videoCoinRefreshEvent != null)
            {
                videoCoinRefreshEvent();
            }
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// BuyADS is an int rather than a bool; the setter notifies adsRefreshEvent before saving.
    /// </summary>
    public int BuyADS
    {
        get { return buyADS; }
        set
        {
            buyADS = value;
            if (adsRefreshEvent != null)
            {
                adsRefreshEvent();
            }
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// The weapon id is saved with no callback and no check against the weapon list.
    /// </summary>
    public string CurrWeaponId
    {
        get { return currWeaponId; }
        set
        {
            currWeaponId = value;
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// Stores whatever is assigned, so keeping only a higher score is up to the caller;
    /// practiceMaxMarkEvent fires before the save.
    /// </summary>
    public int PracticeMaxMark
    {
        get { return practiceMaxMark; }
        set
        {
            practiceMaxMark = value;
            if (practiceMaxMarkEvent != null)
            {
                practiceMaxMarkEvent();
            }
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// The unlock flags and the progress and kill counters below only store and save, raising no
    /// callback.
    /// </summary>
    public int IsUnlockSurvival
    {
        get { return isUnlockSurvival; }
        set
        {
            isUnlockSurvival = value;
            WriteToProtobuf();
        }
    }

    public int IsUnlockBoss
    {
        get { return isUnlockBoss; }
        set
        {
            isUnlockBoss = value;
            WriteToProtobuf();
        }
    }

    public int IsUnlockEndless
    {
        get { return isUnlockEndless; }
        set
        {
            isUnlockEndless = value;
            WriteToProtobuf();
        }
    }

    public int CurrSurvivalProcess
    {
        get { return currSurvivalProcess; }
        set
        {
            currSurvivalProcess = value;
            WriteToProtobuf();
        }
    }

    public int CurrBossProcess
    {
        get { return currBossProcess; }
        set
        {
            currBossProcess = value;
            WriteToProtobuf();
        }
    }

    public int EndlessKillCount
    {
        get { return endlessKillCount; }
        set
        {
            endlessKillCount = value;
            WriteToProtobuf();
        }
    }
    #endregion "属性访问"

    /// <summary>
    /// Loads every field from the file in one pass; File.ReadAllBytes throws if the file is
    /// missing, and fields are assigned directly, so no refresh callback fires and no write is
    /// triggered.
    /// </summary>
    public override void ReadFromProtobuf()
    {
        byte[] data = File.ReadAllBytes(protobufFilePath);
        ProfileDataProtobuf profileDataProtobuf = ProfileDataProtobuf.Parser.ParseFrom(data);

        // id is replaced by the stored value, so the loaded profile keeps the id it was saved
        // with.
        id = profileDataProtobuf.Id;
        coin = profileDataProtobuf.Coin;
        videoCoin = profileDataProtobuf.VideoCoin;
        currWeaponId = profileDataProtobuf.CurrWeaponId;
        practiceMaxMark = profileDataProtobuf.PracticeMaxMark;
        isUnlockSurvival = profileDataProtobuf.IsUnlockSurvival;
        isUnlockBoss = profileDataProtobuf.IsUnlockBoss;
        isUnlockEndless = profileDataProtobuf.IsUnlockEndless;
        currSurvivalProcess = profileDataProtobuf.CurrSurvivalProcess;
        currBossProcess = profileDataProtobuf.CurrBossProcess;
        endlessKillCount = profileDataProtobuf.EndlessKillCount;

        buyADS = profileDataProtobuf.BuyADS;
    }

    /// <summary>
    /// Copies all twelve fields into a new message, so each call rewrites the entire profile no
    /// matter which property changed.
    /// </summary>
    public override void WriteToProtobuf()
    {
        ProfileDataProtobuf profileDataProtobuf = new ProfileDataProtobuf();
        profileDataProtobuf.Id = id;
        profileDataProtobuf.Coin = coin;
        profileDataProtobuf.VideoCoin = videoCoin;
        profileDataProtobuf.CurrWeaponId = currWeaponId;
        profileDataProtobuf.PracticeMaxMark = practiceMaxMark;
        profileDataProtobuf.IsUnlockSurvival = isUnlockSurvival;
        profileDataProtobuf.IsUnlockBoss = isUnlockBoss;
        profileDataProtobuf.IsUnlockEndless = isUnlockEndless;
        profileDataProtobuf.CurrSurvivalProcess = currSurvivalProcess;
        profileDataProtobuf.CurrBossProcess = currBossProcess;
        profileDataProtobuf.EndlessKillCount = endlessKillCount;

        profileDataProtobuf.BuyADS = buyADS;

        byte[] byteData;

        // The message is serialized fully into memory first, and File.WriteAllBytes then creates
        // or overwrites the file with those bytes.
        using (MemoryStream stream = new MemoryStream())
        {
            profileDataProtobuf.WriteTo(stream);
            byteData = stream.ToArray();
        }
        File.WriteAllBytes(protobufFilePath, byteData);
    }
}
