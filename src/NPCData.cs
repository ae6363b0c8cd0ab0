using System;

/// <summary>
/// npc的类型
/// </summary>
[Serializable]
public class NPCData
{
    /// <summary>
    /// 索引
    /// </summary>
    public string npcId;

    /// <summary>
    /// npc的类型
    /// </summary>
    public NPCType npcType;

    /// <summary>
    /// 模型锁对应的动作id
    /// </summary>
    public string modelAction;

    /// <summary>
    /// 面向跑动的最小速度
    /// </summary>
    public float minMoveSpeed;

    /// <summary>
    /// 面向跑动的最大速度
    /// </summary>
    public float maxMoveSpeed;

    /// <summary>
    /// 跑动加速到最大速度的 耗时
    /// </summary>
    public float speedUpTime;

    /// <summary>
    /// 生命值
    /// </summary>
    public int health;

    /// <summary>
    /// 触发跑动向前后 的路程
    /// </summary>
    public float triggerRunDistance;

    /// <summary>
    /// 向前跑动的 最小路程
    /// </summary>
    public float minRunDistance;

    /// <summary>
    /// 向前跑动的 最大路程
    /// </summary>
    public float maxRunDistance;

    /// <summary>
    /// 提供的金币数量
    /// </summary>
    public int provideCoin;

    /// <summary>
    /// 别人施加效果，的效果增幅
    /// </summary>
    public float magnification;

    /// <summary>
    /// 击杀的怪物数量
    /// </summary>
    public int killMonsterNum;

    /// <summary>
    /// 导致的伤害值
    /// </summary>
    public int deathPower;

    /// <summary>
    /// 多久丢一次元宝的间隔时间
    /// </summary>
    public float minIntervalTime;

    /// <summary>
    /// 多久丢一次元宝的间隔时间
    /// </summary>
    public float maxIntervalTime;

    /// <summary>
    /// 移动的最小时间
    /// </summary>
    public float minRunTime;

    /// <summary>
    /// 移动的最大时间
    /// </summary>
    public float maxRunTime;

    /// <summary>
    /// 停止运动的时间
    /// </summary>
    public float stopTime;

    /// <summary>
    /// 视野距离
    /// </summary>
    public float activeDistance;

    /// <summary>
    /// 技能跑动范围
    /// </summary>
    public float skillDashDistance;

    /// <summary>
    /// 范围运动的最小时间,(限制到subron)
    /// </summary>
    public float minDistanceRunTime;

    /// <summary>
    /// 范围运动的最大时间，(限制到subron)
    /// </summary>
    public float maxDistanceRunTime;

    /// <summary>
    /// 攻击动作一进一出的最小间隔时间
    /// </summary>
    public float minAttackActorIntervalTime;

    /// <summary>
    /// 攻击动作一进一出的最大间隔时间
    /// </summary>
    public float maxAttackActorIntervalTime;
}
