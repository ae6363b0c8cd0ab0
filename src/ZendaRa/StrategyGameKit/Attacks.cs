/*
 * Attack component built on Movement. It loads a character's weapon attacks, holds per-attack
 * cooldowns, picks the aim-dependent animation, and spawns damage boxes or projectiles over time
 * with coroutines. Init turns the weapon's '|'-separated skill ids into an attack list with skills
 * before normal attacks. WantsAttack selects the first attack whose cooldown has run out while the
 * input flags allow it. Attack and DoAttack start the spawning coroutines, and FinishAttack
 * restarts the cooldown and clears the flags. Subclasses such as GunAttack fill in shootVector,
 * force, attackReady, animationReady and attackFingerId from touch input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    public class Attacks : Movement
    {
        public const float MaxXGap = 1f;
        public const float MaxScreenBoundGap = 0.2f;
        /// <summary>
        /// Multiplies force into projectile speed in LauchProjectile; a force of 10 gives a speed
        /// of 50.
        /// </summary>
        public const float ForceFractor = 5f;

        /// <summary>
        /// Index in attacks of the last NormalAttack that Init added. It stays unchanged if the
        /// weapon has none.
        /// </summary>
        protected int basicAtttackIndex;
        public List<AttackData> attacks;
        protected bool attackReady;

        protected bool animationReady;
        /// <summary>
        /// -1 means no attack is selected; any other value indexes attacks.
        /// </summary>
        protected int currentAttack;
        /// <summary>
        /// -1 while no touch holds the aim; IsAttacking tests this value.
        /// </summary>
        protected int attackFingerId;
        /// <summary>
        /// Runs parallel to attacks: entry i at or below zero means attack i is off cooldown.
        /// coolDownTimes holds the full period each timer is reset to.
        /// </summary>
        protected float[] cooldownTimers;
        protected float[] coolDownTimes;
        protected float force;
        protected Vector3 shootVector;

        public int AttackFingerId { get { return attackFingerId; } }
        public float[] CooldownTimers { get { return cooldownTimers; } }
        public float[] CoolDownTimes { get { return coolDownTimes; } }

        public override AnimationState AnimationState
        {
            get
            {
                // With no attack selected, the character's default animation is used.
                if (currentAttack != -1)
                {
                    // Vector3.Angle is unsigned (0 to 180). The z of right × shootVector equals
                    // shootVector.y, so its sign tells whether the aim points above or below the
                    // horizontal.
                    var angle = Vector3.Angle(Vector3.right, shootVector);
                    switch (character.WeaponData.weaponType)
                    {
                        case WeaponType.Stone:
                        case WeaponType.Sickle:
                        case WeaponType.Axe:
                        case WeaponType.Spear:

                            // Thrown weapons use three consecutive states from the attack's base
                            // animation: base when aiming 15° or more upward, base+1 within 15° of
                            // horizontal, base+2 when 15° or more downward. Example: (1,1,0) gives
                            // 45° above, so base; (1,-0.1,0) gives about 5.7° below, so base+1.
                            if (Vector3.Cross(Vector3.right, shootVector).z > 0)
                            {
                                if (angle >= 15f)
                                {
                                    return attacks[currentAttack].animation;
                                }
                            
                                return attacks[currentAttack].animation + 1;
                            }

                            if (angle >= 15f)
                            {
                                return attacks[currentAttack].animation + 2;
                            }
                            
                            return attacks[currentAttack].animation + 1;
                        // Every other weapon type plays the base animation whatever the aim.
                        default:
                            return attacks[currentAttack].animation;
                        }
                    }
                        
                return character.defaultAnimationState;
            }
        }

        public virtual AttackData CurrentAttackData
        {
            get { return currentAttack != -1 ? attacks[currentAttack] : null; }
        }

        public override Movement Init(Character character)
        {
            base.Init(character);
            attackFingerId = -1;
            currentAttack = -1;
            attackReady = false;
            animationReady = false;
            attacks = new List<AttackData>();
            // Ids missing from attackDataDictionary are skipped.
            string[] skillIdArray = character.WeaponData.skillId.Split('|');
            // Two reverse passes over the ids: the first adds Skill attacks, the second
            // NormalAttack ones, and other types are left out. Skills therefore get lower indices,
            // and WantsAttack, scanning from 0, prefers them. Example: "a|b|c", with a and c
            // skills and b normal, gives [c, a, b] and basicAtttackIndex 2.
            for (int i = skillIdArray.Length - 1; i >= 0; --i)
            {
                if (GameData.Instance.attackDataDictionary.ContainsKey(skillIdArray[i]))
                {
                    AttackData attackData = GameData.Instance.attackDataDictionary[skillIdArray[i]];
                    if (attackData.attackType == AttackType.Skill)
                    {
                        attacks.Add(attackData);
                    }
                }
            }

            for (int i = skillIdArray.Length - 1; i >= 0; --i)
            {
                if (GameData.Instance.attackDataDictionary.ContainsKey(skillIdArray[i]))
                {
                    AttackData attackData = GameData.Instance.attackDataDictionary[skillIdArray[i]];
                    if (attackData.attackType == AttackType.NormalAttack)
                    {
                        // With several normal attacks this ends on the last one added, which is
                        // the earliest in the id string.
                        basicAtttackIndex = attacks.Count;
                        attacks.Add(attackData);
                    }
                }
            }

            // Fresh arrays on each Init, so timers from an earlier weapon are dropped.
            cooldownTimers = new float[attacks.Count];
            coolDownTimes = new float[attacks.Count];
            for (int i = 0; i < coolDownTimes.Length; ++i)
            {
                coolDownTimes[i] = attacks[i].coolDownTime;
                // startActive attacks are usable at once; the others start with a full cooldown.
                if (attacks[i].startActive)
                {
                    cooldownTimers[i] = 0.0f;
                }    
                else
                {
                    cooldownTimers[i] = coolDownTimes[i];
                } 
            }

            currentAttack = -1;
            return this;
        }

        public virtual bool WantsAttack()
        {
            if (!enabled)
            {
                return false;
            }

            // The four flag checks do not depend on i, so any one of them being false makes this
            // return false. Otherwise the first active attack off cooldown wins, and its index is
            // stored in currentAttack.
            for (int i = 0; i < attacks.Count; ++i)
            {
                if (cooldownTimers[i] <= 0 && attacks[i].isActive && attackReady && attackFingerId == -1 && animationReady)
                {
                    currentAttack = i; 
                    return true;
                }    
            }
            return false;
        }

        public virtual void Attack()
        {
            // Stops spawning coroutines still running from an earlier attack on this component.
            // currentAttack must already be set, because -1 would index outside attacks.
            StopAllCoroutines();
            DoAttack(attacks[currentAttack]);
        }

        public virtual void FinishAttack()
        {
            // The null check covers a call before Init. This restarts the cooldown only for the
            // attack that ran.
            if (cooldownTimers != null && currentAttack != -1)
            {
                cooldownTimers[currentAttack] = coolDownTimes[currentAttack];
            }
            currentAttack = -1;
            attackReady = false;
            animationReady = false;
            character.FinishedAttack();
        }

        protected Vector3 ScreenToWorld(Vector3 screenPosition)
        {
            // ScreenToWorldPoint needs a depth; CameraDistance puts the point on the plane at that
            // distance from the camera.
            screenPosition.z = CameraMove.CameraDistance;
            return CameraMove.Instance.MainCamera.ScreenToWorldPoint(screenPosition);
        }

        public bool IsAttacking()
        {
            return (attackFingerId != -1);
        }

        protected virtual void DoAttack(AttackData attackData)
        {
            // Only PassiveAttack does anything here: it calls FinishAttack on character.Attacks at
            // once, before any segment spawns.
            switch (attackData.attackType)
            {
                case AttackType.NormalAttack:
                    break;
                case AttackType.MultipleAttack:
                    break;
                case AttackType.Skill:
                    break;
                case AttackType.PassiveAttack:
                    character.Attacks.FinishAttack();
                    break;
            }
            // segments is a '|'-separated list of ids. DamageBox ids key
            // explosionBoxDataDictionary and Projectile ids key projectileDataDictionary; other
            // prop types spawn nothing.
            string[] segmentArray = attackData.segments.Split('|');
            switch (attackData.propType)
            {
                case PropType.DamageBox:
                    // The two coroutines walk the same ids side by side, one waiting on delayTime
                    // and the other on effectDelayTime, so each delay chain adds up on its own.
                    // Example: box delays 0.2 and 0.3 spawn boxes at 0.2s and 0.5s.
                    StartCoroutine(LauchDamageBox(segmentArray));
                    StartCoroutine(PlayDamageBoxParticle(segmentArray));
                    break;
                case PropType.Projectile:
                    StartCoroutine(LauchProjectile(segmentArray, attackData));
                    break;
            }
        }

        protected virtual IEnumerator LauchDamageBox(string[] segmentArray)
        {
            for (int i = 0; i < segmentArray.Length; ++i)
            {
                string damageBoxId = segmentArray[i];
                DamageBoxData damageBoxData = GameData.Instance.explosionBoxDataDictionary[damageBoxId];

                if (damageBoxData.delayTime > 0)
                {
                    yield return new WaitForSeconds(damageBoxData.delayTime);
                }

                // Pushes the attacker along its facing direction before this box spawns.
                if (damageBoxData.parentShift > 0)
                {
                    character.PushCharacter(damageBoxData.parentShift, damageBoxData.parentShiftTime, character.LastFacedDirection);
                }

                // The box's data offset is mirrored by LastFacedDirection inside CreateDamageBox,
                // and the causer velocity is passed as zero.
                DamageBox.CreateDamageBox(damageBoxData, character, character.RightSidesPosition, character.LastFacedDirection
                    , Vector3.zero);
            }
        }

        protected virtual IEnumerator PlayDamageBoxParticle(string[] segmentArray)
        {
            for (int i = 0; i < segmentArray.Length; ++i)
            {
                string damageBoxId = segmentArray[i];
                DamageBoxData damageBoxData = GameData.Instance.explosionBoxDataDictionary[damageBoxId];

                if (damageBoxData.effectDelayTime > 0)
                {
                    yield return new WaitForSeconds(damageBoxData.effectDelayTime);
                }

                ParticleManager.Instance.PlayEffect(damageBoxData.effectId, character.RightSidesPosition
                    , character.transform, character.LastFacedDirection);
            }
        }

        void PlayWeaponTone()
        {
            // One sound per weapon type; types not listed play nothing.
            switch (character.WeaponData.weaponType)
            {
                case WeaponType.Stone:
                    AudioManager.Instance.PlayTone(ToneType.StoneThrow);
                    break;
                case WeaponType.Sickle:
                    AudioManager.Instance.PlayTone(ToneType.Sickle2Throw);
                    break;
                case WeaponType.Axe:
                    AudioManager.Instance.PlayTone(ToneType.Axe3Throw);
                    break;
                case  WeaponType.Arrow:
                    AudioManager.Instance.PlayTone(ToneType.ArrowShoot);
                    break;
                case WeaponType.Spear:
                    AudioManager.Instance.PlayTone(ToneType.SpearThrow);
                    break;
                        
                case WeaponType.Gun0:
                    AudioManager.Instance.PlayTone(ToneType.AutoGun3Attack);
                    break;
                case WeaponType.Gun1:
                    AudioManager.Instance.PlayTone(ToneType.Revolver3Attack);
                    break;
                case WeaponType.Gun2:
                    AudioManager.Instance.PlayTone(ToneType.Shotgun);
                    break;
                case WeaponType.Gun3:
                    AudioManager.Instance.PlayTone(ToneType.TommyGunAttack);
                    break;
                default:
                    break;
            }
        }

        
        private void CreateDanke(Vector3 shootPos )
        {
            // The loop body runs once per call.
            for (int index = 0, count = 1; index < count; index++)
            {
                var item = ResourceManager.Instance.GetObjectFromPool("Prefab/Weapon/danke", true, 30, null, false);
                // The pooled object's DelayReturnSelf is reinitialised before the object is
                // placed.
                item.GetComponent<DelayReturnSelf>().init();
                var sprite =  item.transform.Find("sprite").GetComponent<SpriteRenderer>();
                item.transform.position = shootPos;

                var itemScale= 1.0f;
                item.transform.localScale = new Vector3(1, 1, 1) * itemScale;

                // The same name is used for the sprite's sorting layer and for the object's
                // physics layer.
                var sortingLayerName = "GroundLine2";
                sprite.sortingLayerName = sortingLayerName;

                item.layer = LayerMask.NameToLayer(sortingLayerName);

                // Random.Range on ints excludes its maximum, so the force along world +x runs from
                // 70 to 129 whatever the facing.
                var push_x = 100+ UnityEngine.Random.Range(-30,30);
                item.GetComponent<Rigidbody2D>().AddForce(new Vector3(push_x, 0, 0));
            }
        }

        private void PlayDanke()
        {
            Vector3 backShell = Vector3.one;
            // Picks the shell point matching the gun type; non-gun weapons spawn nothing.
            switch (character.WeaponData.weaponType)
            {
                case WeaponType.Gun0:
                    backShell= character.gunShellCasePointTransform0.position;
                    CreateDanke(backShell);
                    break;
                case WeaponType.Gun1:
                    backShell= character.gunShellCasePointTransform1.position;
                    CreateDanke(backShell);
                    break;
                case WeaponType.Gun2:
                    backShell= character.gunShellCasePointTransform2.position;
                    CreateDanke(backShell);
                    break;
                case WeaponType.Gun3:
                    backShell= character.gunShellCasePointTransform3.position;
                    CreateDanke(backShell);
                    break;
                default:
                    break;
            }
        }

        ///投掷类伤害部件
        protected virtual IEnumerator LauchProjectile(string[] segmentArray, AttackData attackData)
        {
            
            // Three nested counts: one pass per segment id, multiAttackNum volleys per segment,
            // and continuityShootTime shots per volley. Example: 3 volleys of 2 shots give 6
            // projectiles per segment, and a count of zero or less gives none.
            var intervalTime = attackData.continuityShootIntervalTime;
            var times= attackData.continuityShootTime;
            var multiNum = attackData.multiAttackNum;
            
            
            for (int i = 0; i < segmentArray.Length; ++i)
            {
                string projectileId = segmentArray[i];
                ProjectileData projectileData = GameData.Instance.projectileDataDictionary[projectileId];
                // The current weapon's attack values replace the ones loaded with the projectile
                // data.
                projectileData.attackValue = character.WeaponData.attackValue;
                projectileData.attackValue2 = character.WeaponData.attackValue2;
                if (projectileData.delayTime > 0)
                {
                    yield return new WaitForSeconds(projectileData.delayTime);
                }

                // Plays once per segment, not once per shot.
                PlayWeaponTone();
                
                
                for(int z = 0 ; z < multiNum  ; ++z)
                {
                    if (projectileData.parentShift > 0)
                    {
                        character.PushCharacter(projectileData.parentShift, projectileData.parentShiftTime, character.LastFacedDirection);
                    }

                    ParticleManager.Instance.PlayEffect(projectileData.launchEffectId, character.RightSidesPosition
                        , character.transform, character.LastFacedDirection);

                    // Speed is force × ForceFractor along the aim. Guns 0, 1 and 3 and the stone
                    // and spear keep this direction.
                    Vector3
                        shootVelocity = shootVector.normalized * (force * ForceFractor);
                    // Rotation from +x to the aim, used for the spread and for orienting muzzle
                    // effects.
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.right, shootVector);
                    Vector3 basePosition = character.rightHandBone.transform.position;
                    int index = 0;
                    float angle = 0.0f;
                    
                    for(int x = 0 ; x < times ; ++x)
                    {
                        float offsetX = 2f;
                        switch (character.WeaponData.weaponType)
                        {
                            case WeaponType.Stone:
                                // The offset is in world +x whatever the facing.
                                basePosition = character.spearPointTransform.position + new Vector3(offsetX, 0, 0);
                                break;
                            case WeaponType.Sickle:
                            case WeaponType.Axe:
                                if (character.spearPointTransform != null)
                                {
                                    // Centres the volleys on the aim. With 3 volleys, z = 0, 1, 2
                                    // gives index -1, 0, 1, so the angles are -d, 0 and +d. With
                                    // 4, integer division gives -1 through 2.
                                    index = z - (multiNum - 1) / 2;
                                    angle = attackData.diffuseAngle;
                                    // Rebuilds a unit vector along the aim, turns it by index ×
                                    // diffuseAngle, and scales it back to the same speed.
                                    shootVelocity = Quaternion.Euler(0, 0, index * angle) * rotation * Vector3.right * shootVelocity.magnitude;
                                    basePosition = character.spearPointTransform.position + new Vector3(offsetX,0,0);
                                }
                                break;
                            case WeaponType.Arrow:
                                if (character.spearPointTransform != null)
                                {
                                    index = z - (multiNum - 1) / 2;
                                    angle = attackData.diffuseAngle;
                                    shootVelocity = Quaternion.Euler(0, 0, index * angle) * rotation * Vector3.right * shootVelocity.magnitude;
                                    
                                    basePosition = character.spearPointTransform.position;
                                }
                                break;
                            case WeaponType.Spear:
                                basePosition = character.spearPointTransform.position + new Vector3(offsetX, 0, 0);
                                break;
                            case WeaponType.Gun0:
                                // If a gun point is missing, basePosition keeps its last value,
                                // which is initially the right hand.
                                if (character.gunPointTransform0 != null)
                                {
                                    basePosition = character.gunPointTransform0.position;
                                    // The effect faces opposite the aim's z angle, turned 90°
                                    // about y.
                                    ParticleManager.Instance.PlayEffect(ParticleType.PistolMuzzleFire, character.gunPointTransform0.position,
                                        Quaternion.Euler(new Vector3(-rotation.eulerAngles.z,90,0)));
                                    
                                    // One shell is ejected per shot.
                                    PlayDanke();
                                    
                                }
                                break;
                            case WeaponType.Gun1:
                                if (character.gunPointTransform1 != null)
                                {
                                    ParticleManager.Instance.PlayEffect(ParticleType.PistolMuzzleFire, character.gunPointTransform1.position, 
                                        Quaternion.Euler(new Vector3(-rotation.eulerAngles.z,90,0)));
                                    basePosition = character.gunPointTransform1.position;
                        
                                    PlayDanke();
                                }
                                break;
                            case WeaponType.Gun2:
                                // Gun2 is the only gun whose volleys spread by diffuseAngle.
                                if (character.gunPointTransform2 != null)
                                {
                                    index = z - (multiNum - 1) / 2;
                                    angle = attackData.diffuseAngle;
                                    shootVelocity = Quaternion.Euler(0, 0, index * angle) * rotation * Vector3.right * shootVelocity.magnitude;
                                    
                                    basePosition = character.gunPointTransform2.position;
                                    ParticleManager.Instance.PlayEffect(ParticleType.SparkyMuzzleFire, character.gunPointTransform2.position,
                                        Quaternion.Euler(new Vector3(-rotation.eulerAngles.z,90,0)));
                                    PlayDanke();

                                }
                        
                                break;
                            case WeaponType.Gun3:
                                if (character.gunPointTransform3 != null)
                                {
                                    ParticleManager.Instance.PlayEffect(ParticleType.SideAutoMuzzleFire, character.gunPointTransform3.position, 
                                        Quaternion.Euler(new Vector3(-rotation.eulerAngles.z,90,0)));
                        
                                    PlayDanke();
                                    basePosition = character.gunPointTransform3.position;
                                }
                                break;
                            default:
                                // Unlisted weapons fire from the right hand bone.
                                basePosition = character.rightHandBone.transform.position;
                                break;
                        }

                        // When intervalTime is positive, each shot is followed by a wait,
                        // including the last.
                        Projectile.CreateProjectile(projectileData, character, basePosition, shootVelocity, character.LastFacedDirection);
                        if (intervalTime> 0.0f )
                        {
                            yield return new WaitForSeconds(intervalTime);
                        }
                    }
                }
            }
        }
    }
}
