/*
 * The enums of the game's data records (weapons, stages, NPCs, in-app products). Data files name
 * the values.
 */

public enum ZendaRaObjectType
{
    Weapon
}

public enum WeaponType
{
    Stone,
    Sickle,
    Axe,
    Spear,
    Arrow,
    Gun0,
    Gun1,
    Gun2,
    Gun3
}

public enum WeaponCategory
{
    Projectile,
    Bow,
    Gun0,
    Gun1,
    Gun2,
    Gun3
}

/// <summary>
/// Normal stages send monsters; a Boss stage sends its boss.
/// </summary>
public enum StageType
{
    Normal,
    Boss
}

public enum StepDemandType
{
    None
}

public enum NPCType
{
    Monster,
    Boss,
    Ragdoll
}

public enum IapProductType
{
    Coin,
    Weapon,
    GameMode,
    Ads
}
