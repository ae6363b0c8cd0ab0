/*
 * Timed entry state: Init picks an entry clip from the player's weapon category, or opponent_run
 * for any other character type, and loads the duration from playerAnimationConfig. DoMove counts
 * it down and then hands over to GroundWalk.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class EnterStageMovement : Movement
		{
				private float stateTimer;
				private AnimationState enterStageAnimation;
				
				public EnterStageMovement ()
				{
						
				}
				public override AnimationState AnimationState {
						get {
								return enterStageAnimation;
						}
				}
				
				public override bool DoMove ()
				{
						// Uses Time.deltaTime, so a 1.5 second duration at 60 fps reaches zero
						// after about 90 frames; State becomes GroundWalk within that same call.
						stateTimer -= Time.deltaTime;

						if (stateTimer <= 0) {
								character.State = CharacterState.GroundWalk;
						}
						return true;
				}

				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.EnterStage;
						if (character.CharacterType == CharacterType.Player) {
								// A category without a case leaves enterStageAnimation at whatever
								// value it already held.
								switch (character.WeaponData.weaponCategory) {
								case WeaponCategory.Bow:
										enterStageAnimation = AnimationState.enter_stage_bow;
										break;
						case WeaponCategory.Projectile:
										enterStageAnimation = AnimationState.enter_stage;
										break;
				    case WeaponCategory.Gun0:
										enterStageAnimation = AnimationState.enter_stage_gun0;
										break;
				    case WeaponCategory.Gun1:
										enterStageAnimation = AnimationState.enter_stage_gun1;
										break;
				    case WeaponCategory.Gun2:
										enterStageAnimation = AnimationState.enter_stage_gun2;
										break;
				    case WeaponCategory.Gun3:
										enterStageAnimation = AnimationState.enter_stage_gun3;
										break;
								}
						} else {
								enterStageAnimation = AnimationState.opponent_run;
						}
						stateTimer = GameData.Instance.playerAnimationConfig.enterStageduration;
			
						return base.Init (character);
				}

		}
}
