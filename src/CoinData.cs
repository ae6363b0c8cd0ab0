using System;

/// <summary>
    /// 金币数据
    /// </summary>
    [Serializable]
    public class CoinData
    {
        /// <summary>
        /// 数据id
        /// </summary>
        public string id;

        /// <summary>
        /// 兑换金币的数量
        /// </summary>
        public int coinNum;

        /// <summary>
        /// 对应的内购产品id
        /// </summary>
        public string iapProductId;

        /// <summary>
        /// 对应的ui上的图片地址
        /// </summary>
        public string uiPic;
    }
