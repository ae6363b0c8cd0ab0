/*
 * Turns a Character's animation-state changes into Spine playback. For attacks, hits, eating,
 * skills and boss attacks, it starts a timer based on the clip's length that tells the matching
 * character subsystem when the action is over. Start links this component to the Character on this
 * object or its parent and to the SkeletonAnimation, and listens to Spine's event stream for
 * footstep sounds and camera shakes. The state-change handler is removed in OnDestroy, and the
 * Spine event handler in OnDisable (and added back in OnEnable).
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using Spine;
using Event = Spine.Event;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Provides a way to invoke Spine animations by enqueueing animation state changes when the AnimationState enum value
	/// is changed.
	/// </summary>
	public class AnimationBridge : MonoBehaviour 
	{
	    protected SkeletonAnimation skeletonAnimation;
	    protected Character character;

	    public SkeletonAnimation SkeletonAnimation
	    {
	        get { return skeletonAnimation; }
	    }

	    #region Setup and Teardown
		
		void OnEnable() 
		{	
			// The first enable comes before Start, which subscribes FootStep itself.
			if (skeletonAnimation != null)
			{
				skeletonAnimation.state.Event += FootStep;
			}
		}

		/// <summary>
		/// FootStep is subscribed in Start and again on every later enable.
		/// </summary>
		void OnDisable() 
		{
			//Remove the event handler.
			skeletonAnimation.state.Event -= FootStep;
		}
			
		/// <summary>
        /// Initializes the AnimationBridge
        /// </summary>
        private void Start()
        {
            //Cache the character component and register for changes to AnimationState so we can respond to them.
            character = GetComponent<Character>();

	        // A Character is required; if neither this object nor a parent has one, the
	        // subscription below throws.
	        if (character == null)
	            character = GetComponentInParent<Character>();

            character.ChangeAnimationState += AnimationStateChanged;

            //If no SkeletonAnimation has been assigned, look for one on this object.
            if (skeletonAnimation == null)
            {
                skeletonAnimation = GetComponent<SkeletonAnimation>();
            }

            //AnimationBridge has access to the SkeletonAnimation component through the AnimationBridge. This helps us avoid 
            //circular references.
            character.AnimationBridge = this;

            //Listen for foot steps
            skeletonAnimation.state.Event += FootStep;
		}

        private void FootStep(TrackEntry trackEntry, Event e)
        {
            // The event name is parsed as a ToneType member, so any Spine event whose name
            // contains FootStep must exactly match a ToneType name, or Enum.Parse throws.
            if (e.Data.name.Contains("FootStep"))
                AudioManager.Instance.PlayTone((ToneType) System.Enum.Parse(typeof(ToneType), e.Data.name));
            // The camera shake fires only in Practice mode and only for events whose name contains
            // zhenpin.
            if (GameData.Instance.gameMode == GameMode.PracticeMode && e.Data.name.Contains("zhenpin"))
            {
                Camera.main.transform.GetComponent<CameraMove>().SetCameraSmallShake();
            }
        }

        /// <summary>
        /// Cleanup the AnimationBridge, removing event listeners
        /// </summary>
        private void OnDestroy() {
	        if (character != null)
	        {
	            character.ChangeAnimationState -= AnimationStateChanged;
	        }
        }

		#endregion

		#region Change Animation State

		/// <summary>
		/// Invokes an animation on the skeleton by queuing an animation on the AnimationState, which can be accessed through
		/// the Skeleton property.
		/// </summary>
	    protected void AnimationStateChanged(object sender, AnimationEventArgs args)            
        {
            // Loop is assigned before AnimationName so the clip started for the new name uses the
            // flag worked out in AnimationEventArgs. The enum member's name must match a Spine
            // animation name.
            skeletonAnimation.loop = args.Loop;

            string animationName = args.State.ToString();

            skeletonAnimation.AnimationName = animationName;

            AttackData attackData = null;
            // Each case reads the duration of the entry now on track 0, which is the animation
            // just set, and waits that long before notifying the character.
            switch (args.State) {
                case AnimationState.attacking_bow0:
                case AnimationState.attacking_gun0:
                case AnimationState.attacking_gun1:
                case AnimationState.attacking_gun2:
                case AnimationState.attacking_gun3:
                    // Gun and bow attacks wait for several plays of the clip: a 0.4 s clip with
                    // continuityShootTime 3 ends the attack after 1.2 s.
                    attackData = character.Attacks.CurrentAttackData;
                    StartCoroutine (CountAnimationStop (skeletonAnimation.state.GetCurrent (0).animation.duration * attackData.continuityShootTime));
                    break;
                case AnimationState.attacking_projectile0:
                case AnimationState.attacking_projectile1:
                case AnimationState.attacking_projectile2:
                    attackData = character.Attacks.CurrentAttackData;
                    WeaponType type = character.WeaponData.weaponType;
                    // Spears scale by continuityShootTime and end 0.27 s early (0.5 s × 2 − 0.27 =
                    // 0.73 s). Other projectile weapons end 0.15 s before a single play finishes
                    // and do not use attackData.
                    if (type == WeaponType.Spear){
                        StartCoroutine(CountAnimationStop(skeletonAnimation.state.GetCurrent(0).animation.duration * attackData.continuityShootTime - 0.27f));
                    } else {
                        StartCoroutine(CountAnimationStop(skeletonAnimation.state.GetCurrent(0).animation.duration - 0.15f));
                    }

                    break;
                case AnimationState.opponent_shenti_shouji:
                case AnimationState.opponent_tou_shouji:
                        StartCoroutine(HoldTimeStop(skeletonAnimation.state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.opponent_eat:
                    StartCoroutine(GoCycleEat(skeletonAnimation.state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.opponent_skill_ready:
                case AnimationState.opponent_skill_stun:
                case AnimationState.opponent_skill:
                    StartCoroutine(SkillFinish(skeletonAnimation.state.GetCurrent(0).animation.duration, args.State));
                    break;
                case AnimationState.opponent_attack0:
                case AnimationState.opponent_attack1:
                case AnimationState.opponent_attack2:
                    StartCoroutine(AttackActorFinish(skeletonAnimation.state.GetCurrent(0).animation.duration));
                    break;
            }
        }

        IEnumerator CountAnimationStop(float time)
        {
            yield return new WaitForSeconds(time);
            character.Attacks.FinishAttack();
        }

        /// <summary>
        /// After a hit reaction's clip length, the AI is told to restore its hold state.
        /// </summary>
        IEnumerator HoldTimeStop(float time)
       {
            yield return new WaitForSeconds(time);
            character.ai.RestoreHoldState();
        }

        /// <summary>
        /// When the eat clip's length has passed, EatMovement is advanced through
        /// ChangeDetailState.
        /// </summary>
        IEnumerator GoCycleEat(float time) {
            yield return new WaitForSeconds(time);
            character.EatMovement.ChangeDetailState();
        }

        /// <summary>
        /// The state is passed back because the ready, stun and skill stages share this coroutine.
        /// </summary>
        IEnumerator SkillFinish(float time, AnimationState state) {
            yield return new WaitForSeconds(time);
            character.SkillMovement.SkillFinish(state);
        }

        IEnumerator AttackActorFinish(float time) {
            yield return new WaitForSeconds(time);
            // Only a BossAI receives the attack-finished notice; other AI types get nothing.
            if (character.ai is BossAI) {
                ((BossAI)character.ai).AttackActorFinish();
            }
        }

		#endregion
	}
}
