using System;
using UnityEngine;

/// <summary>
/// 内购产品
/// </summary>
[Serializable]
public class IapProduct
{
    /// <summary>
    /// 索引
    /// </summary>
    public string id;

    /// <summary>
    /// 奖励key
    /// </summary>
    public string iapKey;

    /// <summary>
    /// 用于对应显示名字的key
    /// </summary>
    public string txtKey;

    /// <summary>
    /// 对应的消耗金币数
    /// </summary>
    public int coinCost;

    /// <summary>
    /// 商品单价（自动获取）
    /// </summary>
    [HideInInspector]
    public float price;

    /// <summary>
    /// 产品类型
    /// </summary>
    [HideInInspector]
    public IapProductType iapProductType;

    /// <summary>
    /// Id of the product（在iap构造的时候导入）
    /// </summary>
    [HideInInspector]
    public string productId;

    /// <summary>
    /// 对应的货币符号
    /// </summary>
    [HideInInspector]
    public string priceTag = "?";
}
