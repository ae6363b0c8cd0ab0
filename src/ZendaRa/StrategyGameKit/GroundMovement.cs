/*
 * Base ground state: Init marks the character GroundWalk, and the AnimationState getter picks a
 * walkback or idle0 clip from direction and weapon. DoMove moves the character horizontally at the
 * global backSpeed and flips its facing when the direction changes. OpponentGroundWalk and
 * RagdollGroundMovement derive from it.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class GroundMovement : Movement
		{
				public GroundMovement ()
				{

				}
				
				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.GroundWalk;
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
								// Left and Right share one branch: any horizontal movement plays a
								// walkback clip and anything else plays an idle0 clip, so the clip
								// never depends on which way the character moves.
								switch (character.moveDirection.horizontalDirection) {
								case Direction.Left:
								case Direction.Right:
					// The category is checked first, and only Projectile looks further at
					// weaponType. Bow and the four Gun categories map straight to their own clips,
					// and unknown categories or projectile types fall back to plain walkback.
					switch (character.WeaponData.weaponCategory)
										{
										case WeaponCategory.Bow: 
											return AnimationState.walkback_bow;
										case WeaponCategory.Projectile:
										switch (character.WeaponData.weaponType)
										{
										case WeaponType.Stone:
											return AnimationState.walkback_stone;

										case WeaponType.Sickle:
											return AnimationState.walkback_sickle;

										case WeaponType.Axe:
											return AnimationState.walkback_axe;
										case WeaponType.Spear:											
											return AnimationState.walkback_spear;
										default:
											return AnimationState.walkback;
										}
                                            case WeaponCategory.Gun0:
                                                return AnimationState.walkback_gun0;
                                            case WeaponCategory.Gun1:
                                                return AnimationState.walkback_gun1;
                                            case WeaponCategory.Gun2:
                                                return AnimationState.walkback_gun2;
                                            case WeaponCategory.Gun3:
                                                return AnimationState.walkback_gun3;
                                            default:
                                                return AnimationState.walkback;
                                        }
                                    default:
                            // Mirrors the walkback mapping with idle0 clips: for example,
                            // Projectile with Axe gives idle0_axe and Gun2 gives idle0_gun2, with
                            // plain idle0 as the fallback.
                            switch (character.WeaponData.weaponCategory)
										{
										case WeaponCategory.Bow: 
											return AnimationState.idle0_bow;
						case WeaponCategory.Projectile:
										switch (character.WeaponData.weaponType)
										{
						case WeaponType.Stone:
											return AnimationState.idle0_stone;

						case WeaponType.Sickle:
											return AnimationState.idle0_sickle;

						case WeaponType.Axe:
											return AnimationState.idle0_axe;
										case WeaponType.Spear:											
											return AnimationState.idle0_spear;
										default:
											return AnimationState.idle0;
										}
                                            case WeaponCategory.Gun0:
                                                return AnimationState.idle0_gun0;
                                            case WeaponCategory.Gun1:
                                                return AnimationState.idle0_gun1;
                                            case WeaponCategory.Gun2:
                                                return AnimationState.idle0_gun2;
                                            case WeaponCategory.Gun3:
                                                return AnimationState.idle0_gun3;
                                            default:
                                                return AnimationState.idle0;
                                        }
                                }
						}
				}
		
				public override  bool DoMove ()
				{
						float verticalSpeed = 0;
						// Every character in this state uses the same global backSpeed, whatever
						// its own speed settings; the per-frame step scales it by
						// TimeManager.FrameTime.
						float speed = GameData.Instance.gloabalConstantData.backSpeed;
			
						switch (character.moveDirection.horizontalDirection) {
						case Direction.Right:
								character.SetVelocityX (speed);
								character.Translate (speed * TimeManager.FrameTime, 0, false);
								// LastFacedDirection is compared with 1 for right and -1 for left.
								// SwitchDirection runs only on a mismatch, so the facing flips
								// once per turn.
								if (character.LastFacedDirection != 1) {
										character.SwitchDirection ();
								}
								break;
						case Direction.Left:
								character.SetVelocityX (-speed);
								character.Translate (-speed * TimeManager.FrameTime, 0, false);
								if (character.LastFacedDirection != -1) {
										character.SwitchDirection ();
								}
								break;
						default:
								// With no horizontal direction, the X velocity is set to zero,
								// because verticalSpeed is never changed from 0, and the character
								// is not translated.
								character.SetVelocityX (verticalSpeed);
								break;
						}
						return true;
				}
		}
}
