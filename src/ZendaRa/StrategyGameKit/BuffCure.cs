/*
 * Healing buff that adds buffData.value to the character's Blood on each tick, clamped between 0
 * and MaxBlood, unless the character is dead.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class BuffCure : Buff
    {
        protected override void DoBuff()
        {
            if (character.State != CharacterState.Dead)
            {
                character.Blood = Mathf.Clamp(character.Blood + buffData.value, 0, character.CharacterData.MaxBlood);
            }
        }
    }
}
