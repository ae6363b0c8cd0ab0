/*
 * Eat movement for a boss that plays the eat animation and switches to the looping eat animation
 * once the inherited isInCycle flag is set.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BossEatMovement : EatMovement {
		private AnimationState eatAnimation;
		
		public override Movement Init (Character character) {
			characterState 		= CharacterState.Eat;
			eatAnimation 		= AnimationState.opponent_eat;
			return base.Init (character);
		}
		
		public override void GainingControl ()
		{
			isInCycle 			= false;
			eatAnimation 		= AnimationState.opponent_eat;
		}
		
		public override bool LosingControl ()
		{
			return false;
		}
		
		public override AnimationState AnimationState {
			get {
				// The switch sticks: eatAnimation stays on the cycle animation until
				// GainingControl resets it.
				if(isInCycle)
					eatAnimation 	= AnimationState.opponent_eat_cycle;
				return eatAnimation;
			}
		}
		
		public override bool DoMove () {
			return true;
		}
	}
}
