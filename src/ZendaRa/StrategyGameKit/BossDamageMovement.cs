/*
 * Damage reaction for a boss. On gaining control it stops ground movement and picks a hit
 * animation from the part the AI reports as struck, starting from the walk animation set in Init.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BossDamageMovement : Movement {
		private AnimationState animation;
		
		public override AnimationState AnimationState {
			get  {
				return animation;
			}
		}
		
		public override bool DoMove ()
		{
			return true;
		}
		
		public override void GainingControl ()
		{
			character.moveDirection.groundType	= GroundMovementType.GroundStop;
			
			// Head and Body get their own hit animations and Other uses walk. Any other part keeps
			// whichever animation was chosen last.
			switch (character.ai.DamagePart)
			{
				case CharacterPart.Head:
					animation				= AnimationState.opponent_tou_shouji;
					break;
				case CharacterPart.Body:
					animation				= AnimationState.opponent_shenti_shouji;
					break;
				case CharacterPart.Other:
					animation				= AnimationState.opponent_walk;
					break;
			}
		}
		
		public override bool LosingControl ()
		{
			return false;
		}
		
		public override Movement Init (Character character)
		{
			characterState 	= CharacterState.Damage;
			animation		= AnimationState.opponent_walk;
			return base.Init (character);
		}
	}
}
