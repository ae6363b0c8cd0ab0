/*
 * Base of every character state (ground, air, attack, death, eat...). Character collects these
 * components, calls Init once, hands control from one to another as its State changes, and each
 * frame runs DoMove on the active one and plays the AnimationState it reports. The defaults keep
 * the character where it is with its default clip, so a state that only shows a pose needs no
 * overrides.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class Movement : MonoBehaviour
    {
        /// <summary>
        /// The character state that makes Character switch to this movement.
        /// </summary>
        public CharacterState characterState;

        protected Character character;

        public virtual Movement Init(Character character)
        {
            this.character = character;
            return this;
        }

        /// <summary>
        /// Moves the character for this frame.
        /// </summary>
        public virtual bool DoMove()
        {
            return false;
        }

        public virtual AnimationState AnimationState
        {
            get { return character.defaultAnimationState; }
        }

        public virtual int AnimationPriority
        {
            get { return 0; }
        }

        public virtual int FacingDirection
        {
            get { return character.LastFacedDirection; }
        }

        /// <summary>
        /// Snaps a grounded character onto the ground unless it is rising.
        /// </summary>
        public virtual bool ShouldSnapToGround
        {
            get { return character.Velocity.y <= 0; }
        }

        public virtual void GainingControl()
        {
        }

        /// <summary>
        /// Returns true to keep control for this frame instead of handing it over.
        /// </summary>
        public virtual bool LosingControl()
        {
            return false;
        }

        /// <summary>
        /// Returns true to keep control whatever State the character asks for.
        /// </summary>
        public virtual bool ForceMaintainControl()
        {
            return false;
        }

        /// <summary>
        /// Called on every movement when the character turns around.
        /// </summary>
        public virtual void SwitchDirection()
        {
        }
    }
}
