/*
 * Serializable table rows for projectiles, damage boxes and buffs, each keyed by id in
 * AttackDataConfig. Projectile data travels with a hit inside DamageInfo. CharacterHurtBox reads
 * the damage box's targetShift, targetShiftTime and targetEffectId to push the target and choose
 * the hit effect.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class ProjectileData
    {
        public string id;
        public ProjectileType projectileType;       //发射物类型 Prefab,Ray..
        public TargetType targetType;
        public ProjectileRotateType projectileRotateType;
        public PassThroughType passThroughType;
        public Vector3 colliderStartOffset;           //发射物触发器的偏移量
        public BoxType boxType;                     //触发器类型BoxCollider2D, CircleCollider2D
        public Vector2 boxSize;                     //触发器的宽度和高度
        public float lauchAngle;                    //发射角度
        public Vector3 particleStartOffset;           //像素发生的偏移量
        public float delayTime;                     //延迟启动时间
        public float distance;                      //发射物到终点的距离
        public float speed;                         //发射物的速度
        public float parentShiftTime;               //发射物运行时父节点偏移动画结束的时间
        public float parentShift;                   //发射物运行时父节父偏移量
        public string resourcePath;                 //发射物资源路径,如果是投掷发射物,则为特效路径
        /// <summary>
        /// Stored as one string, in the same way AttackData keeps its list-like columns.
        /// </summary>
        public string damageBoxs;
        public ToneType toneId;                      //音频
        public ParticleType launchEffectId;          //发射时特效ID
        public int maxPassiveNum;                   //最大穿越数量(镖外开弓最大穿越数量为2)
        /// <summary>
        /// Hidden from the Inspector, so these two values are not edited with the rest of the row.
        /// </summary>
        [HideInInspector]
        public float attackValue;
        [HideInInspector]
        public float attackValue2;
    }

    [System.Serializable]
    public class DamageBoxData
    {
        public string id;
        public float damageRate;                    //对受击目标的伤害倍率
        public TargetType targetType;
        public BoxType boxType;                     //box类型 BoxCollider2D,CircleCollider2D
        public Vector3 offset;                        //box偏移量
        public Vector2 boxSize;                     //box大小
        public ParticleType effectId;                //特效,    
        public float effectDelayTime;               //特效延迟时间,
        public float delayTime;                     //延迟时间,
        public float duration;                      //持续时间
        public float parentShiftTime;               //父节点(发射时产生的别推后动画)偏移动画结束的时间
        public float parentShift;                   //父节点(发射时产生的别推后动画)偏移量
        public bool canBlastUp;
        public float blastUpHeigh;
        /// <summary>
        /// Duration passed to PushCharacter together with targetShift.
        /// </summary>
        public float targetShiftTime;                //目标受击后推后的距离事件
        /// <summary>
        /// The push is applied only when this is greater than zero.
        /// </summary>
        public float targetShift;                   //目标受击后推后距离
        public float targetHoldDuration;           //停顿时间
        /// <summary>
        /// Ragdoll targets ignore this and always show the Clastic effect.
        /// </summary>
        public ParticleType targetEffectId;          //对受击目标的受击效果ID
        public string buffId;                       //触发的Buff 有就触发.OverlappingBox
        public ToneType toneId;                      //音频
        public int restoreEnergy;
    }

    [System.Serializable]
    public class BuffData
    {
        public string id;
        public BuffType buffType;
        public float value;
        public float duration;
        public float interval;
        public ParticleType effectId;                // 特效ID
        public int skillLevel;                      // 默认是0级
    }
}
