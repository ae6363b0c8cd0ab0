/*
 * Ground movement for opponents, driven by character.moveDirection. The groundType picks both the
 * clip and the speed, and horizontalDirection picks the sign and the facing. GroundUpDownShift
 * also adds vertical motion toward the main character's height.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class OpponentGroundWalk : GroundMovement
		{
				public OpponentGroundWalk ()
				{

				}

				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.GroundRun;
						return base.Init (character);
				}

				public override  void GainingControl ()
				{
						
				}
		
				public override bool LosingControl ()
				{
						return false;
				}
		
				public override AnimationState AnimationState {
						get {
								
								AnimationState animationState = AnimationState.opponent_walk;
								if (character.moveDirection.groundType == GroundMovementType.GroundRun
										|| character.moveDirection.groundType == GroundMovementType.GroundUpDownShift) {
										animationState = AnimationState.opponent_run;
								}
								if (character.moveDirection.groundType == GroundMovementType.GroundStop) {
									animationState = AnimationState.opponent_tou_shouji;
								}
								return animationState;
						}
				}
		
				public override  bool DoMove ()
				{
						// GroundWalk uses MinSpeed and every other type uses MaxSpeed, but GroundStop
						// forces 0, so a stopped opponent still runs the facing logic below.
						float speed = character.moveDirection.groundType == GroundMovementType.GroundWalk ? character.MinSpeed : character.MaxSpeed;
						if (character.moveDirection.groundType == GroundMovementType.GroundStop) {
								speed = 0;
						}
			
						float verticalSpeed = 0;
						if (character.moveDirection.groundType == GroundMovementType.GroundUpDownShift) {
								Character mainCharacter = GameData.Instance.dataUnion.mainCharacter;
								// Only the sign of the height gap counts: with the main character
								// at y 5, this one at y 2 and speed 4, verticalSpeed is 4, and
								// below it the value is -4. At equal height Mathf.Sign gives 1.
								verticalSpeed = Mathf.Sign (mainCharacter.transform.position.y - character.transform.position.y) * Mathf.Abs (speed);
				
						}
						switch (character.moveDirection.horizontalDirection) {
						case Direction.Right:
								character.SetVelocityX (speed);
								character.SetVelocityY (verticalSpeed);
								character.Translate (speed * TimeManager.FrameTime, verticalSpeed * TimeManager.FrameTime,false);
								// SwitchDirection runs only when the facing differs, so the sprite
								// flips once per turn and not every frame.
								if (character.LastFacedDirection != 1) {
										character.SwitchDirection ();
								}
								break;
						case Direction.Left:
								character.SetVelocityX (-speed);
								character.SetVelocityY (verticalSpeed);
								character.Translate (-speed * TimeManager.FrameTime, verticalSpeed * TimeManager.FrameTime,false);
								if (character.LastFacedDirection != -1) {
										character.SwitchDirection ();
								}
								break;
						default:
								character.SetVelocityX (0);
								break;
						}
						return true;
				}
		}
}
