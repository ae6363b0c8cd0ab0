/*
 * Aiming state for a character about to attack: Init marks it PrepareAttack, and the
 * AnimationState getter is its only logic, picking a ready-to-fire clip from the current weapon.
 * Control changes and per-frame movement are left to the base Movement class.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class PrepareAttackMovement : Movement
		{
				public PrepareAttackMovement ()
				{

				}

				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.PrepareAttack;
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
                    // The weapon is read on every call, so changing WeaponData during this state
                    // changes the clip at once. Bow and the Gun categories map directly; for
                    // example, Gun1 gives attacking_gun1_ready_fire.
                    switch (character.WeaponData.weaponCategory)
                    {
                        case WeaponCategory.Bow:
                            return AnimationState.attack_prepare_bow;
                        case WeaponCategory.Projectile:
                            // Projectile weapons are split by weaponType into stone, sickle, axe
                            // and spear clips, and any other projectile type uses
                            // attack_prepare_projectile. A category with no case here uses plain
                            // attack_prepare.
                            switch (character.WeaponData.weaponType)
                            {
                                case WeaponType.Stone:
                                    return AnimationState.attack_prepare_stone;

                                case WeaponType.Sickle:
                                    return AnimationState.attack_prepare_sickle;

                                case WeaponType.Axe:
                                    return AnimationState.attack_prepare_axe;
                                case WeaponType.Spear:
                                    return AnimationState.attack_prepare_spear;
                                default:
                                    return AnimationState.attack_prepare_projectile;
                            }
                        case WeaponCategory.Gun0:
                            return AnimationState.attacking_gun0_ready_fire;
                        case WeaponCategory.Gun1:
                            return AnimationState.attacking_gun1_ready_fire;
                        case WeaponCategory.Gun2:
                            return AnimationState.attacking_gun2_ready_fire;
                        case WeaponCategory.Gun3:
                            return AnimationState.attacking_gun3_ready_fire;
                        default:
                            return AnimationState.attack_prepare;
                    }
                }
				}
		}
}
