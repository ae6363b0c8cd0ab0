/*
 * Character kinds, character action states and skill phases, all numbered implicitly from 0 in
 * declaration order.
 */
namespace ZendaRa.StrategyGameKit
{

    public enum CharacterType
    {
        Player,
        Opponent,
        Ragdoll
    }

    public enum CharacterState
    {
        Default,
        EnterStage,
        GroundWalk,
        GroundRun,
        PrepareAttack,
        Air,
        Damage,
        Dead,
        BeatUp,
        Eat,
        Skill,
        Attack
    }

    public enum SkillState
    {
        Ready,
        Release,
        Stun
    }
}
