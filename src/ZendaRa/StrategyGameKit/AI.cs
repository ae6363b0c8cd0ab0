/*
 * Base of the enemy brains (OpponentAI, BossAI, RagdollAI). Character calls Init once, then each
 * frame asks UpdateTimer and Sense whether to Decide its next state, and reports hits and the kill.
 * The subclasses count their own timers inside Decide with Time.deltaTime, so the timer here
 * lets Decide run every frame.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public abstract class AI : MonoBehaviour
    {
        protected Character character;

        /// <summary>
        /// While set, hits do not stun again; RestoreHoldState clears it after the hit clip.
        /// </summary>
        protected bool isHoldState;
        protected bool isInEatSate;

        /// <summary>
        /// The body part of the last hit, read by the damage movements to pick a clip.
        /// </summary>
        public CharacterPart DamagePart { get; set; }

        public virtual void Init(Character character)
        {
            this.character = character;
        }

        public abstract void ResetData();

        public abstract void Damaged(DamageInfo info);

        public abstract void Killed(DamageInfo info);

        public abstract CharacterState Decide();

        public virtual bool UpdateTimer()
        {
            return true;
        }

        /// <summary>
        /// Asks for a decision out of turn when something is noticed; nothing is by default.
        /// </summary>
        public virtual bool Sense()
        {
            return false;
        }

        public virtual void RestoreHoldState()
        {
            isHoldState = false;
        }
    }
}
