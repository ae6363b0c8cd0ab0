/*
 * Contract for a character's read-write combat stats: id, current and maximum blood, type, attack,
 * defence, character data and sorting order.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 角色
    /// </summary>
    public interface IStrategy
    {
        string CharacterId { get; set; }
        float MaxBlood { get; set; }
        float Blood { get; set; }
        CharacterType CharacterType { get; set; }
        float DefenceValue { get; set; }
        float AttackValue { get; set; }
        CharacterData CharacterData { get; set; }
        int SortingOrder { get; set; }
    }
}
