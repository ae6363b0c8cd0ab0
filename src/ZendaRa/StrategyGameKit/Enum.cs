/*
 * Combat enums for hit body parts, ground movement, pass-through behaviour, targeting, attack
 * kinds and the animation state list. Only the animation state enum uses explicit numbers, grouped
 * mostly in blocks of ten per motion and weapon variant.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum CharacterPart
    {
        Other,
        Head,
        Body,
        Defense
    }

    public enum GroundMovementType
    {
        GroundStop,
        GroundWalk,
        GroundRun,
        GroundUpDownShift,
        GroundFly
    }

    public enum PassThroughType
    {
        NotPass,
        DamagePass,
        NoDamagePass
    }

    public enum TargetType
    {
        Myself,
        Teammate,
        Opponent,
        All,
        NearestOpponent
    }

    public enum AttackType
    {
        NormalAttack,
        MultipleAttack,
        Skill,
        PassiveAttack
    }

    /// <summary>
    /// Code in ZendaRa.StrategyGameKit, such as IMob, resolves an unqualified AnimationState to
    /// this enum. Blocks: enter stage in the 10s, idle in the 20s, walk back in the 30s, most
    /// attack prepare values in the 40s, bow attacks in the 50s, projectile in the 60s, gun in the
    /// 70s, opponent clips 80 to 92 and gun ready-fire in the 120s.
    /// </summary>
    public enum AnimationState
    {
        /// <summary>
        /// NONE is 0, the default value of this enum.
        /// </summary>
        NONE = 0,

        enter_stage = 10,
        enter_stage_bow = 11,
        enter_stage_gun0 = 12,
        enter_stage_gun1 = 13,
        enter_stage_gun2 = 14,
        enter_stage_gun3 = 15,


        idle0 = 20,
        idle0_stone = 21,
        idle0_sickle = 22,
        idle0_axe = 23,
        idle0_bow = 24,
        idle0_spear = 25,
        idle0_gun0 = 26,
        idle0_gun1 = 27,
        idle0_gun2 = 28,
        idle0_gun3 = 29,

        walkback = 30,
        walkback_bow = 31,
        walkback_stone = 32,
        walkback_sickle = 33,
        walkback_axe = 34,
        walkback_spear = 35,
        walkback_gun0 = 36,
        walkback_gun1 = 37,
        walkback_gun2 = 38,
        walkback_gun3 = 39,

        attack_prepare = 40,
        attack_prepare_bow = 41,
        attack_prepare_stone = 42,
        attack_prepare_sickle = 43,
        attack_prepare_axe = 44,
        attack_prepare_spear = 45,
        attack_prepare_projectile = 46,
        attack_prepare_gun0 = 47,
        attack_prepare_gun1 = 48,
        attack_prepare_gun2 = 49,
        attack_prepare_gun3 = 16,


        attacking_bow0 = 50,
        attacking_bow1 = 51,
        attacking_bow2 = 52,
        attacking_bow3 = 53,
        attacking_bow4 = 54,
        attacking_bow5 = 55,
        attacking_bow6 = 56,


        attacking_projectile0 = 60,
        attacking_projectile1 = 61,
        attacking_projectile2 = 62,


        attacking_gun0 = 70,
        attacking_gun1 = 71,
        attacking_gun2 = 72,
        attacking_gun3 = 73,




        opponent_idle = 80,

        opponent_run = 81,

        opponent_walk = 82,

        opponent_shenti_shouji = 83,

#pragma warning disable
        opponent_tou_shouji = 84,

        opponent_eat = 85,

        opponent_eat_cycle = 86,

        opponent_skill_ready = 87,

        opponent_skill = 88,

        opponent_skill_stun = 89,

        opponent_attack0 = 90,

        opponent_attack1 = 91,

        opponent_attack2 = 92,

        attacking_gun0_ready_fire = 120,
        attacking_gun1_ready_fire = 121,
        attacking_gun2_ready_fire = 122,
        attacking_gun3_ready_fire = 123,

        /// <summary>
        /// The upper-case generic states 199 to 204 sit apart from the weapon-specific clips above.
        /// </summary>
        ATTACK = 199,
        IDLE = 200,
        WALK = 201,
        JUMP = 202,
        BLASTUP = 203,
        DAMAGE = 204,
    }
}
