using System;

/// <summary>
/// 模型动作的id
/// </summary>
[Serializable]
public class ModelActionData
{
    /// <summary>
    /// 索引
    /// </summary>
    public string actionId;

    /// <summary>
    /// 对应的模型名称
    /// </summary>
    public string model;

    /// <summary>
    /// 跑动动作
    /// </summary>
    public string run;

    /// <summary>
    /// 行走动作
    /// </summary>
    public string walk;

    /// <summary>
    /// 行走的 概率
    /// </summary>
    public float walkChance;

    /// <summary>
    /// 待机动作1的动画
    /// </summary>
    public string idleAction1;

    /// <summary>
    /// 待机动作1的概率
    /// </summary>
    public float idle1Chance;

    /// <summary>
    /// 待机动作2的动画
    /// </summary>
    public string idle2Action;

    /// <summary>
    /// 待机动作2的概率
    /// </summary>
    public float idle2Chance;

    /// <summary>
    /// 待机动作3的动画
    /// </summary>
    public string idle3Action;

    /// <summary>
    /// 待机动作3的概率
    /// </summary>
    public float idle3Chance;

    /// <summary>
    /// 攻击的动作
    /// </summary>
    public string attackAction;

    /// <summary>
    /// 触发攻击的距离
    /// </summary>
    public float triggerDistance;
}
