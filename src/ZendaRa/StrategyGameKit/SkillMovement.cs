/*
 * Skill movement for an opponent that steps through ready, skill and stun animations. SkillFinish
 * records which animation just ended, and the AnimationState getter maps that to the next one, so
 * the sequence moves forward only through SkillFinish calls. While the skill animation is active,
 * DoMove dashes the character in its move direction; otherwise the character stands still.
 * IsSkillReleaseFinish turns true when the stun animation ends and is cleared on gaining control.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class SkillMovement  : Movement {

		private AnimationState animation;
		private AnimationState finishsState;
		private bool isSkillReleaseFinish;

		public bool IsSkillReleaseFinish
		{
			get{ return isSkillReleaseFinish;}
			set{ isSkillReleaseFinish = value;}
		}

		public override AnimationState AnimationState {
			get {
				// NONE leads to ready, a finished ready to skill, a finished skill to stun, and
				// stun repeats. Any other value keeps the last animation.
				switch(finishsState){   
					case AnimationState.NONE:
						animation = AnimationState.opponent_skill_ready;
						break;
					case AnimationState.opponent_skill_ready:
						animation = AnimationState.opponent_skill;
						break;
					case AnimationState.opponent_skill:
						animation = AnimationState.opponent_skill_stun;
						break;
					case AnimationState.opponent_skill_stun:
						animation = AnimationState.opponent_skill_stun;
						break;
				}
				return animation;
			}
		}

		public override Movement Init (Character character)
		{
			characterState 		= CharacterState.Skill;
			animation 			= AnimationState;
			return base.Init (character);
		}

		public override void GainingControl ()
		{
			Debug.Log("ddddd");
			isSkillReleaseFinish=false;
			finishsState 		= AnimationState.NONE;
			
		}

		public override bool DoMove () {
			float speed=0;
			
			// The animation field changes only when the getter is read, so the dash starts once
			// the getter has run after the ready animation finished.
			if (animation == AnimationState.opponent_skill) {
				// skillDashDistance is applied as a speed: each frame moves it times FrameTime.
				speed = character.NpcData.skillDashDistance;
			}
			
			switch (character.moveDirection.horizontalDirection) {
				case Direction.Right:
					character.SetVelocityX(speed);
					character.Translate(speed * TimeManager.FrameTime, 0, false);		
					if (character.LastFacedDirection != 1) {
						character.SwitchDirection();
					}
					break;
				
				
				case Direction.Left:
					character.SetVelocityX(-speed);
					character.Translate(-speed * TimeManager.FrameTime, 0, false);		
					if (character.LastFacedDirection != -1) {
						character.SwitchDirection();
					}
					break;
				
				default:
					character.SetVelocityX(0f);
					break;
			}
			return false;
		}
		
		public virtual void SkillFinish(AnimationState state)
		{
			finishsState 		= state;
			switch (finishsState) {
				case AnimationState.opponent_skill_stun:
					// Only the end of the stun animation marks the whole skill as released.
					isSkillReleaseFinish = true;
					break;
			}
		}
	}
}
