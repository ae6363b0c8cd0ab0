/*
 * Ground locomotion for a boss driven by character.moveDirection. The ground type chooses the
 * speed and the animation, and the horizontal direction chooses the sign and the facing. The
 * AnimationState getter and DoMove read the same fields, so the animation matches the speed
 * applied that frame.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BossGroundWalk : GroundMovement {
		public override Movement Init (Character character)
		{
			characterState 		= CharacterState.GroundRun;
			return base.Init (character);
		}
		
		public override void GainingControl ()
		{}
		
		public override bool LosingControl ()
		{
			return false;
		}
		
		public override AnimationState AnimationState {
			get {
				AnimationState animationState 	= AnimationState.opponent_walk;
				// Run and Stop override the walk default, and any other ground type, including
				// UpDownShift, shows the walk animation.
				if (character.moveDirection.groundType == GroundMovementType.GroundRun) {
					animationState				= AnimationState.opponent_run;
				} 
				if (character.moveDirection.groundType == GroundMovementType.GroundStop) {
					animationState				= AnimationState.opponent_idle;	
				}
				return animationState;
			}
		}
		
		public override bool DoMove () {
			// Walk uses MinSpeed and every other type, including Run and UpDownShift, uses
			// MaxSpeed. Stop then forces the speed to zero.
			float speed		= (character.moveDirection.groundType == GroundMovementType.GroundWalk ? character.MinSpeed : character.MaxSpeed);
			
			if (character.moveDirection.groundType == GroundMovementType.GroundStop) {
				speed		= 0;
			}
			
			float verticalSpeed = 0;
			if (character.moveDirection.groundType == GroundMovementType.GroundUpDownShift) {
				Character mainCharacter	= GameData.Instance.dataUnion.mainCharacter;
				// In UpDownShift the boss also moves toward the main character's height at the
				// same speed. For example, speed 3 with the main character above gives +3.
				// Mathf.Sign returns 1 when the heights are equal.
				verticalSpeed		= Mathf.Sign(mainCharacter.transform.position.y - character.transform.position.y) * Mathf.Abs(speed);
			}
			
			switch (character.moveDirection.horizontalDirection) {
				case Direction.Right:
					character.SetVelocityX(speed);
					character.SetVelocityY(verticalSpeed);
					character.Translate(speed * TimeManager.FrameTime, verticalSpeed * TimeManager.FrameTime, false);		
					// The sprite is flipped only when its facing disagrees with the move
					// direction, so SwitchDirection is not called every frame.
					if (character.LastFacedDirection != 1) {
						character.SwitchDirection();
					}
					break;
				
				
				case Direction.Left:
					character.SetVelocityX(-speed);
					character.SetVelocityY(verticalSpeed);
					character.Translate(-speed * TimeManager.FrameTime, verticalSpeed * TimeManager.FrameTime, false);		
					if (character.LastFacedDirection != -1) {
						character.SwitchDirection();
					}
					break;
				
				default:
					// With no horizontal direction, only the X velocity is cleared; nothing is
					// translated, even in UpDownShift.
					character.SetVelocityX(0f);
					break;
			}
			return true;
		}
	}
}
