/*
 * Touch-driven bow attack for the player character. A touch that begins near the left arm root
 * claims attackFingerId. Dragging it aims the right hand away from the finger and arms the shot
 * once the finger is farther than TRIGER_GAP. Releasing fires only if both the drag and the
 * prepare timer are ready. While the finger is held and no attack is queued, the character enters
 * PrepareAttack once and counts down the prepare duration; isAttacking blocks all input until
 * FinishAttack runs.
 */
using UnityEngine;
using Spine.Unity;

namespace ZendaRa.StrategyGameKit
{
    public class ProjectileAttack : Attacks
    {
        private float prepareAnimationTimer;
        /// <summary>
        /// Base rotation of the right hand bone; the aiming offset is multiplied onto it.
        /// </summary>
        Quaternion rightHandBaseRotation = new Quaternion(0, 0, -0.9f, 0);
        private bool isAttacking = false;
		
        public override void FinishAttack()
        {
            base.FinishAttack();
            isAttacking = false;
        }

        void Update()
        {
            // Aiming is ignored while the game is paused, while the character is dead, and during
            // the practice mode's Move step.
            if (TimeManager.Instance.IsPaused || character.State == CharacterState.Dead)
            {
                return;
            }

            if (GameData.Instance.gameMode == GameMode.PracticeMode && GameData.Instance.dataUnion.teacherStep == TeacherStep.Move)
            {
                return;
            }


            Vector3 touchPosition = Input.mousePosition;

            if (isAttacking)
            {
                return;
            }

            float distanceToFinger = 0f;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                touchPosition = ScreenToWorld(touch.position);
                distanceToFinger = Vector3.Distance(touchPosition, character.leftArmRootBone.transform.position);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // Only one finger aims at a time, and only if it starts within TRIGER_GAP
                        // of the arm root.
                        if (distanceToFinger < Character.TRIGER_GAP && attackFingerId < 0)
                        {
                            attackFingerId = touch.fingerId;
                            RotateBowAndArrow(touchPosition);
                        }
                        break;
                    case TouchPhase.Moved:
                        if (attackFingerId == touch.fingerId)
                        {
                            // attackReady follows the current distance, so pulling the finger back
                            // inside the gap disarms the shot.
                            if (distanceToFinger > Character.TRIGER_GAP)
                            {
                                attackReady = true;
                            }
                            else
                            {
                                attackReady = false;
                            }

                            RotateBowAndArrow(touchPosition);
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (attackFingerId == touch.fingerId)
                        {
                            attackFingerId = -1;
							character.State = CharacterState.GroundWalk;

                            character.rightHandBone.mode = SkeletonUtilityBone.Mode.Follow;
                            if (touch.phase == TouchPhase.Canceled)
                            {
                                // A cancelled touch never fires, even if the shot was armed.
                                attackReady = false;
                            }
                            if (attackReady && animationReady)
                            {
                                // Queuing the basic attack sets isAttacking, which skips all touch
                                // handling until FinishAttack clears it.
                                currentAttack = basicAtttackIndex;
                                isAttacking = true;
                            }
                        }
                        break;
                }

                // Runs every frame while the claimed finger is down. The state check makes the
                // setup happen once per aim, resetting both ready flags and the timer.
                if (attackFingerId == touch.fingerId && currentAttack == -1)
                {
                    if (character.State != CharacterState.PrepareAttack)
                    {
                        character.State = CharacterState.PrepareAttack;
                        // Override mode lets this script set the bone transforms instead of the
                        // animation.
                        character.leftArmRootBone.mode = SkeletonUtilityBone.Mode.Override;
                        character.rightHandBone.mode = SkeletonUtilityBone.Mode.Override;
                        prepareAnimationTimer = GameData.Instance.playerAnimationConfig.prepareAttackDuration;
                        attackReady = false;
                        animationReady = false;
                    }

                    if (prepareAnimationTimer > 0f)
                    {
                        prepareAnimationTimer -= Time.deltaTime;
                        // With a prepare duration of 0.5, the finger must be held about half a
                        // second before a release can fire.
                        if (prepareAnimationTimer <= 0)
                        {
                            animationReady = true;
                        }
                    }

                    RotateBowAndArrow(touchPosition);
                }
            }
        }

        void RotateBowAndArrow(Vector3 fingerPosition)
        {
            // Points from the finger to the hand, opposite to the drag, like pulling a slingshot.
            shootVector = character.rightHandBone.transform.position - fingerPosition;
            force = shootVector.magnitude;
            // The drag length, limited to the weapon's minimum and maximum force.
            force = Mathf.Clamp(force, character.WeaponData.minForece, character.WeaponData.maxForece);

            // The angle is the rotation from the shot to +x, that is 360 minus the shot angle.
            // Shots steeper than 75° upward are set to 75°, and shots steeper than 70° downward
            // are set to -70°. For example, aiming straight up gives 270 and becomes 75°.
            float angle = Quaternion.FromToRotation(shootVector, Vector3.right).eulerAngles.z;
			if(angle > 70f && angle < 180f)
			{
				shootVector = Quaternion.Euler(new Vector3(0f,0f,-70)) * Vector3.right;
			}else if(angle >= 180f && angle < 285f)
			{
				shootVector = Quaternion.Euler(new Vector3(0f,0f,75)) * Vector3.right;		
			}
            //角色不同角度持弓姿势修正
            Vector3 defaultDirection = Quaternion.Euler(0f, 0f, 45f) * Vector3.up;
            Quaternion offsetAngle = Quaternion.FromToRotation(defaultDirection, shootVector);
            character.rightHandBone.transform.rotation = rightHandBaseRotation * offsetAngle;
        }
    }
}
