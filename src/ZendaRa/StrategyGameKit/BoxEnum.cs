/*
 * Enums for box shape, prop kind, projectile path and buff effects, plus bitmask raycast
 * directions.
 */
namespace ZendaRa.StrategyGameKit
{
    public enum BoxType
    {
        Circle,
        Square
    }

    public enum PropType
    {
        Projectile,
        DamageBox
    }

    public enum ProjectileType
    {
        Straight,
        Curve
    }

    public enum BuffType
    {
        None,
        Cure,
        Frozen,
        Dizzy
    }

    /// <summary>
    /// Each side is its own bit, so SIDES is 3, ALL is 15 and ANY is the same 15.
    /// </summary>
    public enum MyRaycastType
    {
        NONE = 0,
        SIDE_LEFT = 1 << 0,
        SIDE_RIGHT = 1 << 1,
        FOOT = 1 << 2,
        HEAD = 1 << 3,
        SIDES = SIDE_LEFT | SIDE_RIGHT,
        ALL = SIDES | FOOT | HEAD,
        ANY = ALL
    }
}
