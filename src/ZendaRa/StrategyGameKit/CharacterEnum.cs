/*
 * Damage kinds with fixed values 0 to 7, projectile rotation options and the two boss decision
 * states.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public enum DamageType
    {
        NONE = 0,
        BLOOD = 1,
        ENERGY_MAX = 2,
        ENERGY_TIME = 3,
        MANUAL_TIME = 4,
        NORMAL_TIME = 5,
        ATTACK = 6,
        DEFENCE =7
    }

    public enum ProjectileRotateType
    {
        None,
        Default
    }

    public enum BossDecideState
    {
        Stop,
        ReleaseSkill
    }
}
