/*
 * Ground movement variant for a boss that reports the EnterStage state and the idle animation and
 * does not move; DoMove returns false.
 */
using UnityEngine;
	
namespace ZendaRa.StrategyGameKit
{
	public class BossGroundMovement : GroundMovement {
		private AnimationState animation;
		
		public override AnimationState AnimationState {
			get  {
				return animation;
			}
		}
		public override Movement Init (Character character)
		{
			characterState 			= CharacterState.EnterStage;
			animation				= AnimationState.opponent_idle;
			return base.Init (character);
		}
		
		public override void GainingControl ()
		{
		}
		public override bool DoMove () {
			return false;
		}
	}
}
