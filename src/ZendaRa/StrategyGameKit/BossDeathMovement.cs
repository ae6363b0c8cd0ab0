/*
 * Death state for a boss. It shows the idle animation and destroys the boss object once its Blood
 * is zero or less and the main character is at least 30 units away.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
	public class BossDeathMovement : Movement {
		private AnimationState animation;
		private bool 		   isReturnToPool;
		
		public override AnimationState AnimationState {
			get  {
				return animation;
			}
		}
		
		public override Movement Init (Character character)
		{
			characterState 		= CharacterState.Dead;
			animation			= AnimationState.opponent_idle;
			return base.Init (character);
		}
		
		public override void GainingControl ()
		{
			isReturnToPool		= false;
		}
		
		public override bool DoMove () {
			// The distance is the full 3D distance between the two transforms, so with Blood at
			// zero a boss 29 units away stays until the gap grows.
			if((GameData.Instance.dataUnion.mainCharacter.transform.position - transform.position).magnitude >= 30f && character.Blood <= 0f)
			{
				Object.Destroy(gameObject);
				
			}
			return false;
		}
	}
}
