/*
 * Attack movement for a boss that keeps it in place and, each time it gains control, picks one of
 * three attack animations at random.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BossAttackMovement : Movement {
		private AnimationState animation;
		
		public override AnimationState AnimationState {
			get  {
				return animation;
			}
		}
		
		public override void GainingControl ()
		{
			// Integer Random.Range excludes its upper bound, so this adds 0, 1 or 2 to
			// opponent_attack0.
			animation = AnimationState.opponent_attack0 + Random.Range(0,3);
		}
		
		public override bool LosingControl ()
		{
			return false;
		}
		
		public override bool DoMove ()
		{
			return true;
		}
		
		public override Movement Init (Character character)
		{
			characterState 	= CharacterState.Attack;
			animation		= AnimationState.opponent_attack0;
			return base.Init (character);
		}
	}
}
