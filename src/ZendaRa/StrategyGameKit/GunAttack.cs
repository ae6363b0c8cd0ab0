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
        private int continuityShootTime;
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
            
            var mousePosition = Input.mousePosition;

            if (isAttacking)
                return;

            var dis = 0.0f;
            for (var i = 0; i < Input.touchCount; ++i)
            {
                var t = Input.GetTouch(i);
                mousePosition = ScreenToWorld(t.position);

                if (character.leftArmRootBone == null)
                    return;

                dis = Vector3.Distance(mousePosition, character.leftArmRootBone.transform.position);

                switch (t.phase)
                {
                    case TouchPhase.Began:
                        if (dis < Character.TRIGER_GAP && attackFingerId < 0)
                        {
                            attackFingerId = t.fingerId;
                            RotateBowAndArrow(mousePosition);
                            attackAnimationTimer = -1;
                        }
                        break;
                    case TouchPhase.Moved:
                        if (attackFingerId == t.fingerId)
                        {
                            if (dis > Character.TRIGER_GAP)
                            {
                                attackReady = true;
                            }
                            else
                            {
                                attackReady = false;
                            }
                            RotateBowAndArrow(mousePosition);
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (attackFingerId == t.fingerId)
                        {
                            attackFingerId = -1;
                            character.State = CharacterState.GroundWalk;
                            attackAnimationTimer = 0.1f;
                            if (t.phase == TouchPhase.Canceled)
                            {
                                attackReady = false;
                            }
                            if (attackReady && animationReady)
                            {
                                currentAttack = basicAtttackIndex;
                                isAttacking = true;
                            }
                        }
                        break;
                }
                if (attackFingerId == t.fingerId && currentAttack == -1)
                {
                    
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
                    RotateBowAndArrow(mousePosition);
                }
            }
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
                shootVector = character.rightHandBone.transform.position - fingerPosition;
            }

            force = 10f;

            var z = Quaternion.FromToRotation(shootVector, Vector3.right).eulerAngles.z;
            if (z > 70 && z < 180)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, -70f)) * Vector3.right;
            }
            else if (z >= 180 && z < 285)
            {
                shootVector = Quaternion.Euler(new Vector3(0, 0, 75f)) * Vector3.right;
            }

            var v = Vector3.up;
            var q = Quaternion.Euler(-00f, -0f, -45f);
            v = q * v;

            var q2 = Quaternion.FromToRotation(v, shootVector);
            character.rightHandBone.transform.rotation = rightHandBaseRotation * q2;
        }
    }
}
