/*
 * Touch-driven aiming for guns, built on Attacks. A touch that begins near the left arm root takes
 * control, and dragging beyond Character.TRIGER_GAP arms the shot. Releasing the finger queues the
 * basic attack, but only when both attackReady and animationReady are set. While the finger is
 * held, Update puts the character in PrepareAttack, overrides the arm bones and counts down the
 * prepare time. RotateBowAndArrow turns the finger position into shootVector and rotates the right
 * hand to match. FinishAttack frees the hand bone and restarts the cooldown only after
 * continuityShootTime finishes.
 */
using Spine.Unity;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class GunAttack : Attacks
    {
        private Quaternion armRootBaseRotation = new Quaternion(0, 0, -0.9f, 0.9f);

        private Quaternion rightHandBaseRotation = new Quaternion(0, 0, -1f, -0.1f);
        
        private float prepareAnimationTimer;
        private float attackAnimationTimer;
        /// <summary>
        /// Starts at 0, so the first FinishAttack drops it to -1 and the cooldown starts at once.
        /// It is then reset to the data's count N, and after that the cooldown starts once every N
        /// finishes.
        /// </summary>
        private int continuityShootTime;
        /// <summary>
        /// Set when a shot is queued on release. It blocks input until FinishAttack clears it.
        /// </summary>
        private bool isAttacking;
        
        public override void FinishAttack()
        {
            character.rightHandBone.mode = SkeletonUtilityBone.Mode.Follow;

            if (cooldownTimers != null && currentAttack != -1)
            {
                if (--continuityShootTime <= 0)
                {
                    cooldownTimers[currentAttack] = coolDownTimes[currentAttack];
                    continuityShootTime = attacks[currentAttack].continuityShootTime;
                }
            }
            currentAttack = -1;
            attackReady = false;
            animationReady = false;
            isAttacking = false;
            character.FinishedAttack();
        }
        
        
        void Update()
        {
            if (character.State == CharacterState.Dead)
            {
                return;
            }

            if (GameData.Instance.gameMode == GameMode.PracticeMode)
            {
                switch (GameData.Instance.dataUnion.teacherStep)
                {
                    case TeacherStep.Move:
                        return;
                }
            }
            
            // Holds the mouse's screen position until a touch replaces it; with no touches the
            // loop below never runs.
            var fingerPosition = Input.mousePosition;

            if (isAttacking)
                return;

            var dis = 0.0f;
            for (var i = 0; i < Input.touchCount; ++i)
            {
                var touch = Input.GetTouch(i);
                fingerPosition = ScreenToWorld(touch.position);

                if (character.leftArmRootBone == null)
                    return;

                dis = Vector3.Distance(fingerPosition, character.leftArmRootBone.transform.position);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // Takes the aim only for a touch that begins within the gap and only when
                        // no other finger holds it. Setting the timer to -1 cancels any pending
                        // release countdown.
                        if (dis < Character.TRIGER_GAP && attackFingerId < 0)
                        {
                            attackFingerId = touch.fingerId;
                            RotateBowAndArrow(fingerPosition);
                            attackAnimationTimer = -1;
                        }
                        break;
                    case TouchPhase.Moved:
                        if (attackFingerId == touch.fingerId)
                        {
                            // The shot is armed only while the finger is dragged beyond the gap.
                            if (dis > Character.TRIGER_GAP)
                            {
                                attackReady = true;
                            }
                            else
                            {
                                attackReady = false;
                            }
                            RotateBowAndArrow(fingerPosition);
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (attackFingerId == touch.fingerId)
                        {
                            attackFingerId = -1;
                            character.State = CharacterState.GroundWalk;
                            // The left arm goes back to following the animation 0.1s after
                            // release. A canceled touch never fires.
                            attackAnimationTimer = 0.1f;
                            if (touch.phase == TouchPhase.Canceled)
                            {
                                attackReady = false;
                            }
                            if (attackReady && animationReady)
                            {
                                // Queues the basic attack.
                                currentAttack = basicAtttackIndex;
                                isAttacking = true;
                            }
                        }
                        break;
                }
                if (attackFingerId == touch.fingerId && currentAttack == -1)
                {
                    
                    // On entering PrepareAttack, readiness is reset and the prepare timer starts
                    // from config. animationReady turns true once the timer runs out.
                    if (character.State != CharacterState.PrepareAttack)
                    {
                        character.State = CharacterState.PrepareAttack;
                        character.leftArmRootBone.mode = SkeletonUtilityBone.Mode.Override;
                        character.rightHandBone.mode = SkeletonUtilityBone.Mode.Override;
                        prepareAnimationTimer = GameData.Instance.playerAnimationConfig.prepareAttackDuration;
                        attackReady = false;
                        animationReady = false;
                    }
                    if (prepareAnimationTimer > 0)
                    {
                        prepareAnimationTimer -= Time.deltaTime;
                        if (prepareAnimationTimer <= 0)
                        {
                            animationReady = true;
                        }
                    }
                    RotateBowAndArrow(fingerPosition);
                }
            }
            // Counts down only while the left arm is still overridden.
            if (attackAnimationTimer > 0 && character.leftArmRootBone.mode == SkeletonUtilityBone.Mode.Override)
            {
                attackAnimationTimer -= Time.deltaTime;
                if (attackAnimationTimer <= 0)
                {
                    character.leftArmRootBone.mode = SkeletonUtilityBone.Mode.Follow;
                }
            }
            
        }


        private void RotateBowAndArrow(Vector3 fingerPosition)
        {
            if (character.rightHandBone.transform != null)
            {
                // The aim points from the finger toward the hand, away from the drag direction.
                shootVector = character.rightHandBone.transform.position - fingerPosition;
            }

            // Fixed force; with ForceFractor 5 this gives a projectile speed of 50.
            force = 10f;

            // angle is the aim's clockwise angle from +x, in 0–360. Clockwise angles between 70
            // and 180 snap to 70° below horizontal, and those between 180 and 285 snap to 75°
            // above. Example: aiming straight up gives 270 and snaps to 75° above; straight down
            // gives 90 and snaps to 70° below.
            var angle = Quaternion.FromToRotation(shootVector, Vector3.right).eulerAngles.z;
            if (angle > 70 && angle < 180)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, -70f)) * Vector3.right;
            }
            else if (angle >= 180 && angle < 285)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, 75f)) * Vector3.right;
            }

            // The reference direction is up tilted 45° clockwise. The hand's rotation is its base
            // rotation composed with the turn from that reference to the aim.
            var defaultDirection = Vector3.up;
            var defaultTilt = Quaternion.Euler(-00f, -0f, -45f);
            defaultDirection = defaultTilt * defaultDirection;

            var offsetAngle = Quaternion.FromToRotation(defaultDirection, shootVector);
            character.rightHandBone.transform.rotation = rightHandBaseRotation * offsetAngle;
        }
    }
}
