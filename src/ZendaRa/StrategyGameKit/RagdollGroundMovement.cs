/*
 * Ground-derived state that shows opponent_idle and whose DoMove returns false without translating
 * the character or setting its velocity.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class RagdollGroundMovement : GroundMovement
		{
				private AnimationState animation;
				
				public RagdollGroundMovement ()
				{
						
				}
				
				public override AnimationState AnimationState {
						get {
								return animation;
						}
				}
				
				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.EnterStage;
						this.animation = AnimationState.opponent_idle;
						return base.Init (character);
				}
				
				public override void GainingControl ()
				{
						
				}
				
				public override bool DoMove ()
				{
						return false;
				}
		}
}
