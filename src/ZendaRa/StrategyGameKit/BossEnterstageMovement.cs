/*
 * Entrance movement for a boss. It holds the EnterStage state with the idle animation and does
 * nothing per frame; DoMove returns true and LosingControl returns false.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit{
	public class BossEnterstageMovement : Movement {
		private AnimationState enterStageAnimation;
		
		
		public override AnimationState AnimationState {
			get  {
				return enterStageAnimation;
			}
		}
		
		public override void GainingControl ()
		{
		}
		
		public override bool LosingControl ()
		{
			return false;
		}
		
		public override bool DoMove () {
			return true;
		}
		
		public override Movement Init (Character character)
		{
			characterState 		= CharacterState.EnterStage;
			enterStageAnimation = AnimationState.opponent_idle;
			return base.Init (character);
		}
	}
}
