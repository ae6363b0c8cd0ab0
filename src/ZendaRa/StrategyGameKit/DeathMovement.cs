/*
 * Death state for the main character: Init marks it Dead with the idle0 clip, and GainingControl
 * does all the work once, with nothing running per frame. It spawns a loose copy of the weapon,
 * ragdolls the Spine skeleton, slides the touying bone and pushes the body away.
 */
using UnityEngine;
using DG.Tweening;

namespace ZendaRa.StrategyGameKit
{
		public class DeathMovement : Movement
		{
				private AnimationState animation;
				
				public DeathMovement ()
				{
						
				}
				
				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.Dead;
						this.animation = AnimationState.idle0;
						return base.Init (character);
				}
				
				public override AnimationState AnimationState {
						get {
								return animation;
						}
				}
				
				public override void GainingControl ()
				{
						// Needs the deathWeapon prefab under a Resources folder, with a sprite
						// child holding a SpriteRenderer and a Rigidbody2D on its root; the
						// character's weapon texture replaces that sprite.
						GameObject deathWeapon = Resources.Load("Prefab/Weapon/deathWeapon") as GameObject;
						GameObject theWeaon = GameObject.Instantiate (deathWeapon);
						theWeaon.transform.Find ("sprite").GetComponent<SpriteRenderer> ().sprite = character.WeaponData.texture;
						theWeaon.transform.position = transform.Find ("skeleton/collider/shenzi").position;
						
						
						theWeaon.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-1000f, -200f));
						// This force acts 5 units right of the weapon's centre, so it spins the
						// weapon as well as pushing it.
						theWeaon.GetComponent<Rigidbody2D> ().AddForceAtPosition (new Vector2 (-300f, 400f), theWeaon.transform.position + new Vector3 (5f, 0, 0));
						
						string weaponAttachPoint = "shenzi";
						character.transform.Find ("skeleton").GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D> ().Apply ();
						Transform touying = character.transform.Find ("skeleton/SkeletonUtility-Root");
						touying.Find ("root/touying").GetComponent<Spine.Unity.SkeletonUtilityBone> ().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
						
						
						Vector3 endPos = character.transform.Find ("skeleton/collider/" + weaponAttachPoint).transform.position;
						// endPos takes x from the shenzi collider and keeps touying's own y; the
						// tween then moves touying 3.8 units left of it over one second, which
						// Override mode lets happen.
						endPos = new Vector3 (endPos.x,touying.Find ("root/touying").position.y, endPos.z);
						
						touying.Find ("root/touying").DOMove (endPos + new Vector3 (-3.8f, 0f, 0f), 1f);
						
						Collider2D[] allCollider2Ds = character.transform.GetComponentsInChildren<Collider2D> ();
						for (int i = 0; i < allCollider2Ds.Length; i++) {
								allCollider2Ds [i].gameObject.layer = LayerMask.NameToLayer ("MajorCharacterDeath");
						}
						character.transform.Find ("skeleton/" + weaponAttachPoint).GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-1f, 1f) * 8000f);
				}
		
		}
}
