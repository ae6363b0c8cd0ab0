/*
 * Carries one hit from a damage box to its receiver: the box, the velocity of whatever caused the
 * hit, and the projectile data. The part and bone that were hit are set separately after
 * construction.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DamageInfo
    {
        private DamageBox damageBox;

        public DamageInfo(DamageBox damageBox, Vector3 causerVelocity, ProjectileData projectileData)
        {
            this.damageBox = damageBox;
            this.damageCauserVelocity = causerVelocity;
            this.ProjectileData = projectileData;
        }

        #region Properties
        public DamageBox DamageBox { get { return damageBox; } }
        /// <summary>
        /// The constructor does not set this or BoneName; they keep their defaults until a caller
        /// assigns them.
        /// </summary>
        public virtual CharacterPart CharacterPart { get; set; }
        public virtual string BoneName { get; set; }
        public virtual ProjectileData ProjectileData { get; set; }
        public virtual Vector3 damageCauserVelocity { get; set; }
        #endregion
    }
}
