using System;

/// <summary>
/// 角色动作配置
/// </summary>
[Serializable]
public class PlayerAnimationConfig
{
    /// <summary>
    /// 开始动画的时机
    /// </summary>
    public float enterStageduration;

    /// <summary>
    /// 准备攻击
    /// </summary>
    public float prepareAttackDuration;

    /// <summary>
    /// 枪0准备攻击时间
    /// </summary>
    public float prepareAttackGun0Duration;

    /// <summary>
    /// 枪1准备攻击时间
    /// </summary>
    public float prepareAttackGun1Duration;

    /// <summary>
    /// 枪2准备攻击时间
    /// </summary>
    public float prepareAttackGun2Duration;

    /// <summary>
    /// 枪3准备攻击时间
    /// </summary>
    public float prepareAttackGun3Duration;
}
