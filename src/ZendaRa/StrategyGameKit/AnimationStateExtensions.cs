/*
 * Holds the animation helper types. AnimationEventArgs carries a new state and works out whether
 * it should loop, and AnimationBridge copies that flag onto the SkeletonAnimation before playing
 * the named clip. AnimationStateExtensions caches enum member names for string lookup, and
 * CharacterMoveDirection records a character's intended move.
 */
using System.Collections.Generic;
using Event = Spine.Event;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Event data describing an animation state change.
	/// </summary>
	public class AnimationEventArgs : System.EventArgs 
	{
		public AnimationEventArgs(AnimationState state, AnimationState previousState) 
		{
			UpdateAnimationEventArgs(state, previousState);
		}

		public AnimationState State { get; protected set; }
		public AnimationState PreviousState { get; protected set; }
		public bool Loop { get; protected set; }

		/// <summary>
		/// Updates the AnimationEventArgs with new animation state and previous animation state.
		/// </summary>
		public virtual void UpdateAnimationEventArgs(AnimationState state, AnimationState previousState)
		{
			State = state;
			PreviousState = previousState;

			// Idles, walking back, projectile and gun attacks, and opponent run, walk and
			// eat_cycle repeat. Every other state, including attacking_bow0 and the hit reactions,
			// plays once. The looping attacks are ended by AnimationBridge's timers instead.
			switch (state)
			{
				case AnimationState.idle0:
                case AnimationState.idle0_stone:
                case AnimationState.idle0_sickle:
                case AnimationState.idle0_axe:
                case AnimationState.idle0_bow:
                case AnimationState.idle0_spear:
                case AnimationState.idle0_gun0:
                case AnimationState.idle0_gun1:
                case AnimationState.idle0_gun2:
                case AnimationState.idle0_gun3:
                case AnimationState.walkback:
                case AnimationState.walkback_bow:
                case AnimationState.walkback_stone:
                case AnimationState.walkback_sickle:
                case AnimationState.walkback_axe:
                case AnimationState.walkback_spear:
                case AnimationState.walkback_gun0:
                case AnimationState.walkback_gun1:
                case AnimationState.walkback_gun2:
                case AnimationState.walkback_gun3:
                case AnimationState.attacking_projectile0:
                case AnimationState.attacking_projectile1:
                case AnimationState.attacking_projectile2:
                case AnimationState.attacking_gun0:
                case AnimationState.attacking_gun1:
                case AnimationState.attacking_gun2:
                case AnimationState.attacking_gun3:
                case AnimationState.opponent_run:
                case AnimationState.opponent_walk:
                case AnimationState.opponent_eat_cycle:
					Loop = true;
					break;
				default:
					Loop = false;
					break;
			}
		}
	}

    /// <summary>
    /// Provides animation state utility functions.
    /// </summary>
    public static class AnimationStateExtensions
    {
        static Dictionary<int, string> animationStatesAsStrings;

        /// <summary>
        /// Built once on first use. Dictionary.Add throws on a repeated key, so two AnimationState
        /// members sharing a numeric value would make type initialisation fail.
        /// </summary>
        static AnimationStateExtensions()
        {
            animationStatesAsStrings = new Dictionary<int, string>();

            foreach (AnimationState state in System.Enum.GetValues(typeof(AnimationState)))
            {
                animationStatesAsStrings.Add((int)state, System.Enum.GetName(typeof(AnimationState), state));
            }

        }

        public static string AsString(this AnimationState state)
        {
            // A value that is not a declared member throws KeyNotFoundException, whereas ToString
            // would return the number as text.
            return animationStatesAsStrings[(int)state];
        }
    }

    public class CharacterMoveDirection
    {
		/// <summary>
        /// The horizontal direction that the character is moving in.
        /// </summary>
        public Direction horizontalDirection;

        /// <summary>
        /// The vertical direction the character is moving in.
        /// </summary>
        public Direction verticalDirection;

        /// <summary>
        /// The type of movement the character will perform on their turn
        /// </summary>
        public GroundMovementType groundType;

		/// <summary>
        /// Resets character move direction.  Used by character AI controllers after the end of their turn.
        /// </summary>
        public void Reset()
        {
            // Clears both directions and falls back to GroundRun as the default movement type.
            horizontalDirection = Direction.None;
            verticalDirection = Direction.None;
            groundType = GroundMovementType.GroundRun;
        }
    }
}
