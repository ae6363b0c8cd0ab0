using System;

[System.Serializable]
public class GloabalConstantData
{
    /// <summary>
    /// 后退速度
    /// </summary>
    public float backSpeed;

    /// <summary>
    ///路段长度
    /// </summary>
    public float segmentLength;

    /// <summary>
    /// 爆头的伤害加成
    /// </summary>
    public float headDamageIncrease;

    /// <summary>
    /// 击杀相同怪物加成
    /// </summary>
    public float sameMonsterIncrease;

    /// <summary>
    /// 营救持久度分数的比例
    /// </summary>
    public float markCoinScale;

    /// <summary>
    /// 从底往上伤害增加,一级
    /// </summary>
    public float downToUp1;

    /// <summary>
    /// 从底往上伤害增加,二级
    /// </summary>
    public float downToUp2;

    /// <summary>
    /// 从底往上伤害增加,三级
    /// </summary>
    public float downToUp3;

    /// <summary>
    /// 从底往上伤害增加,四级
    /// </summary>
    public float downToUp4;

    /// <summary>
    /// 从底往上伤害增加,五级
    /// </summary>
    public float downToUp5;

    /// <summary>
    /// 人对伤害的百分比是 生存模式分数的比例
    /// </summary>
    public float damageMarkRate;

    /// <summary>
    /// 怪物返回的时间
    /// </summary>
    public float monsterReturnTime;

    /// <summary>
    /// 怪物返回默认的数量
    /// </summary>
    public float monsterReturnNum;

    /// <summary>
    /// 枪的后退速度
    /// </summary>
    public float projectileReturnTime;
}
