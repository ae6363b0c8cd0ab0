/*
 * Serializable table row for one attack. It holds display texts, the animation to play, cooldown,
 * energy cap, and how shots repeat or spread. Rows are keyed by id in AttackDataConfig.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class AttackData
    {
        public string id;
        public AttackType attackType;
        public string name;                         //攻击名称
        public string description;                  //攻击介绍
        public string skillDescription;
        public string icon;
        public PropType propType;
        /// <summary>
        /// A plain string column, kept as it is read from the table.
        /// </summary>
        public string segments;
        public AnimationState animation;            //对应动画
        public bool startActive;                  //开局是否激活
        public float coolDownTime;                  //冷却时间
        public bool isActive;                     //是否装备
        public int continuityShootTime;             //连续射击次数
        public int maxEnergyValue;
        public float diffuseAngle;                  //扩散角度
        public int multiAttackNum;                  //多重攻击数量
        public float continuityShootIntervalTime;   //强连击间隔时间
    }

}
