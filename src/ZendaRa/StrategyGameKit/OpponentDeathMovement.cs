/*
 * Death state for opponents: it marks the character Dead with opponent_idle, and each DoMove
 * removes a dead body once it is far enough from the main character.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class OpponentDeathMovement : Movement
		{
				private AnimationState animation;
				private bool isReturnToPool;
				public OpponentDeathMovement ()
				{
			
				}
				public override AnimationState AnimationState {
						get {
								return animation;
						}
				}
		
				public override Movement Init (Character character)
				{
						this.characterState = CharacterState.Dead;
						this.animation = AnimationState.opponent_idle;
						return base.Init (character);
				}
		
				public override void GainingControl ()
				{
						isReturnToPool = false;
				}

				public override bool DoMove ()
				{
						// Removal needs both a distance of 30 or more world units from the main
						// character and Blood at zero or below; the character is deregistered
						// before its GameObject is destroyed.
						if ((GameData.Instance.dataUnion.mainCharacter.transform.position - transform.position).magnitude >= 30 && character.Blood <= 0)
						{
							ObjectReturnScript.instance.RemoveCharacter(character);
							GameObject.Destroy(gameObject);
						}
						return false;
				}

		
		}
}
