/*
 * Entry state for opponents that shows opponent_idle and has DoMove return true without moving
 * anything. Gaining and losing control do nothing, so the character stays where it is until its
 * state is changed elsewhere.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class OpponentEnterstageMovement : Movement
		{
				private AnimationState enterStageAnimation;
				
				public OpponentEnterstageMovement ()
				{
						
				}
				public override AnimationState AnimationState {
						get {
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
				
				public override bool DoMove ()
				{
						return true;
				}

				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.EnterStage;
						this.enterStageAnimation = AnimationState.opponent_idle;
						return base.Init (character);
				}
		}
}
