/*
 * Turns a touch drag that starts near the archer's left arm into aiming and a shot. When a finger
 * comes down within TRIGER_GAP of the arm, that finger is claimed and both arm bones are
 * overridden to point against the drag. The finger must then be held through the prepare timer and
 * dragged beyond the gap. On release it sets currentAttack to the basic attack if both conditions
 * were met, and after 0.1 s hands the arm back to its animation. Only one finger can aim at a
 * time, and attackFingerId is -1 when no finger is aiming.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class ArcherAttack : Attacks
    {
        private float prepareAnimationTimer;
        private float attackAnimationTimer;
        /// <summary>
        /// Fixed rest rotations that the computed aim rotation is applied on top of.
        /// </summary>
        private Quaternion armRootBaseRotation = new Quaternion(0.0f, 0.0f, -0.9f, 0.9f);
        private Quaternion rightHandBaseRotation = new Quaternion(0.0f, 0.0f, -1.0f, 0.21f);

        void Update()
        {
            if (TimeManager.Instance.IsPaused || character.State == CharacterState.Dead) return;
            // In practice mode, aiming is locked while the tutorial is at its Move step.
            if (GameData.Instance.gameMode == GameMode.PracticeMode && GameData.Instance.dataUnion.teacherStep == TeacherStep.Move) return;
            Vector3 fingerPosition = Input.mousePosition;
            float dis = 0;
            for (var i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                fingerPosition = ScreenToWorld(touch.position);
                if (character.leftArmRootBone == null) return;
                dis = Vector3.Distance(fingerPosition, character.leftArmRootBone.transform.position);

                if (touch.phase == TouchPhase.Began)
                {
                    if (dis < Character.TRIGER_GAP && attackFingerId < 0)
                    {
                        AudioManager.Instance.PlayTone(ToneType.PullBow);
                        attackFingerId = touch.fingerId;
                        RotateBowAndArrow(fingerPosition);
                        // The -1 value keeps the release countdown at the end of Update from
                        // returning the arm to Follow while a new drag is in progress.
                        attackAnimationTimer = -1;
                    }
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    if (attackFingerId == touch.fingerId)
                    {
                        // Drag distance decides readiness: pulling the finger farther than the gap
                        // from the arm arms the shot, and moving back inside the gap disarms it.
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
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (attackFingerId == touch.fingerId)
                    {
                        attackFingerId = -1;
                        character.State = CharacterState.GroundWalk;
                        character.rightHandBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                        // Lets the left arm stay posed for 0.1 s after release before the check at
                        // the end of Update returns it to Follow.
                        attackAnimationTimer = 0.1f;

                        // A cancelled touch shoots nothing.
                        if (touch.phase == TouchPhase.Canceled)
                        {
                            attackReady = false;
                        }
                        if (attackReady && animationReady)
                        {
                            currentAttack = basicAtttackIndex;
                        }
                    }
                }

                // A finger that was just released already has attackFingerId reset to -1, so this
                // block runs only for a finger that is still held. It also runs only while no
                // attack is queued.
                if (attackFingerId == touch.fingerId && currentAttack == -1)
                {
                    // Entering PrepareAttack happens once per drag and starts the wind-up timer.
                    // animationReady becomes true only after that timer runs out while the finger
                    // is still held.
                    if (character.State != CharacterState.PrepareAttack)
                    {
                        character.State = CharacterState.PrepareAttack;
                        character.leftArmRootBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
                        character.rightHandBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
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

            if (attackAnimationTimer > 0.0f && character.leftArmRootBone.mode == Spine.Unity.SkeletonUtilityBone.Mode.Override)
            {
                attackAnimationTimer -= Time.deltaTime;

                if (attackAnimationTimer <= 0.0f)
                {
                    character.leftArmRootBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                }
            }
        }

        private void RotateBowAndArrow(Vector3 fingerPosition)
        {

            // The aim points from the finger toward the arm, so dragging back shoots forward.
            // force is the drag length and is taken before any clamp.
            shootVector = character.leftArmRootBone.transform.position - fingerPosition;
            force = shootVector.magnitude;

            // This z angle is the aim's own angle mirrored (360 minus it). Aims pointing left are
            // clamped: an aim up-left at 120° gives 240 here and is replaced by a unit vector 75°
            // up, and an aim at 200° gives 160 and is replaced by one 70° down.
            float angle = Quaternion.FromToRotation(shootVector, Vector3.right).eulerAngles.z;

            if (angle > 70 && angle < 180)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, -70)) * Vector3.right;
            }
            else if (angle >= 180 && angle < 285)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, 75)) * Vector3.right;
            }



            // The left arm bone is aligned from its down axis and the right hand from its up axis,
            // each combined with its base rotation.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.down, shootVector);
            Quaternion rightHandrotation = Quaternion.FromToRotation(Vector3.up, shootVector);

            character.leftArmRootBone.transform.rotation = armRootBaseRotation * rotation;
            character.rightHandBone.transform.rotation = rightHandBaseRotation * rightHandrotation;
        }
    }
}
