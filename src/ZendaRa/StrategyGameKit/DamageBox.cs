/*
 * Pooled hit area that lives for its data's duration. Each frame it casts a box or circle at its
 * position against character layers chosen from the owner's side and target type, and damages each
 * character at most once per lifetime. CreateDamageBox takes an object from the pool, places it
 * using the data offset mirrored by facing, and calls Init. Init stores the state, builds the
 * layer mask and starts Remove, which returns the box to the pool. Update applies DamageInfo, and
 * for non-Defense hurt parts a Cure buff when the data names one. A NearestOpponent box bound to a
 * hurt box hits only that box and returns to the pool on that hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DamageBox : PoolObject
    {
        /// <summary>
        /// Caps hits per frame; overlaps beyond this are not reported by the non-allocating casts.
        /// </summary>
        private const int MAX_HIT = 10;

        protected float duration;
        /// <summary>
        /// Instance ids of characters already hit during the current pooled lifetime; cleared when
        /// the box goes back to the pool.
        /// </summary>
        protected HashSet<int> targetHashSet;
        protected DamageBoxData damageBoxData;
        protected ProjectileData projectileData;
        protected Character character;
        protected Vector3 damageCauserVelocity;
        protected RaycastHit2D[] raycastHit2DArray;
        protected int layerMask;
        private CharacterHurtBox hurtBox;
        public DamageBoxData DamageBoxData { get { return damageBoxData; } }
        public ProjectileData ProjectileData { get { return projectileData; } }
        public Character Character { get { return character; } }
        public Vector3 DamageCauserVelocity { get { return damageCauserVelocity; } }

        public virtual void Init(DamageBoxData damageBoxData
            , Character parent, Vector3 damageCauserVelocity, ProjectileData projectileData, CharacterHurtBox hurtBox)
        {
            this.projectileData = projectileData;
            this.damageCauserVelocity = damageCauserVelocity;
            this.hurtBox = hurtBox;
            raycastHit2DArray = new RaycastHit2D[MAX_HIT];
            character = parent;
            this.damageBoxData = damageBoxData;
            duration = damageBoxData.duration;

            // Created once and kept across pooled reuses.
            if (targetHashSet == null)
            {
                targetHashSet = new HashSet<int>();
            }

            // Example: a Player owner targeting Opponent gets the "Opponent" layer, and an
            // Opponent owner gets "Player". Other character types or target types leave layerMask
            // as it was.
            if (character.CharacterType == CharacterType.Player)
            {
                switch (damageBoxData.targetType)
                {
                    case TargetType.Opponent:
                    case TargetType.NearestOpponent:
                        layerMask = (1 << LayerMask.NameToLayer("Opponent"));
                        break;
                    case TargetType.Myself:
                    case TargetType.Teammate:
                        layerMask = (1 << LayerMask.NameToLayer("Player"));
                        break;
                    case TargetType.All:
                        layerMask = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Opponent"));
                        break;
                }
            }
            else if(character.CharacterType==CharacterType.Opponent)
            {
                switch (damageBoxData.targetType)
                {
                    case TargetType.Opponent:
                    case TargetType.NearestOpponent:
                        layerMask = (1 << LayerMask.NameToLayer("Player"));
                        break;
                    case TargetType.Myself:
                    case TargetType.Teammate:
                        layerMask = (1 << LayerMask.NameToLayer("Opponent"));
                        break;
                    case TargetType.All:
                        layerMask = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Opponent"));
                        break;
                }
            }
            StartCoroutine(Remove());
        }

        IEnumerator Remove()
        {
            // After the duration, the box returns to the pool and forgets the characters it hit.
            yield return new WaitForSeconds(duration);
            ResourceManager.Instance.ReturnObjectToPool(gameObject);
            targetHashSet.Clear();
        }

        void Update()
        {
            int hitCount = 0;
            switch (damageBoxData.boxType)
            {
                case BoxType.Square:
                    // A zero direction and zero distance make the cast an overlap test at the
                    // current position, and angle 0 ignores the object's rotation.
                    hitCount = Physics2D.BoxCastNonAlloc(new Vector2(transform.position.x, transform.position.y), 
                        damageBoxData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
                case BoxType.Circle:
                    Vector2 origin = new Vector2(transform.position.x, transform.position.y);
                    // boxSize.x is used as the diameter, so 3 gives a radius of 1.5.
                    float radius = damageBoxData.boxSize.x/2;
                    hitCount = Physics2D.CircleCastNonAlloc(origin, radius, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
            }

            if (hitCount <= 0)
            {
                return;
            }

            int target = 0;
            CharacterHurtBox currentHitCharacterHurtBox = null;
            DamageInfo damageInfo;

            for (int i = 0; i < hitCount; i++)
            {
                currentHitCharacterHurtBox = raycastHit2DArray[i].collider.gameObject.GetComponent<CharacterHurtBox>();
                // Opponent boxes skip their owner's own hurt boxes. A NearestOpponent box bound to
                // a hurt box skips every other collider.
                if (damageBoxData.targetType == TargetType.Opponent && currentHitCharacterHurtBox != null &&
                    currentHitCharacterHurtBox.Character == character)
                {
                    continue;
                }

                if (damageBoxData.targetType == TargetType.NearestOpponent && hurtBox != null && hurtBox != currentHitCharacterHurtBox)
                {
                    continue;
                }

                if (currentHitCharacterHurtBox == null) 
                    continue;

                if (currentHitCharacterHurtBox.Character == null) 
                    continue;

                // Duplicates are checked per character, not per hurt box, so a character with
                // several hurt boxes in range takes a single hit.
                target = currentHitCharacterHurtBox.Character.GetInstanceID();
                if (targetHashSet.Contains(target))
                {
                    continue;
                }
                targetHashSet.Add(target);

                if (damageBoxData.targetType == TargetType.NearestOpponent)
                {
                    // When reached, this damages the one target, returns the box to the pool,
                    // clears the set and ends this frame's processing.
                    if (hurtBox == null || hurtBox == currentHitCharacterHurtBox)
                    {
                        damageInfo = new DamageInfo(this, damageCauserVelocity, projectileData);
                        currentHitCharacterHurtBox.Damage(damageInfo);
                        ResourceManager.Instance.ReturnObjectToPool(gameObject);
                        targetHashSet.Clear();
                        if (currentHitCharacterHurtBox.part != CharacterPart.Defense)
                        {
                            DealWithBuffIfExist(currentHitCharacterHurtBox.Character);
                        }
                        return;
                    }
                }
                // Other target types damage every new character in the hit list.
                damageInfo = new DamageInfo(this, damageCauserVelocity, projectileData);
                currentHitCharacterHurtBox.Damage(damageInfo);
                if (currentHitCharacterHurtBox.part != CharacterPart.Defense)
                {
                    DealWithBuffIfExist(currentHitCharacterHurtBox.Character);
                }
            }
        }

        protected void DealWithBuffIfExist(Character character)
        {
            // Only Cure buffs act: a BuffCure component is added to the target and initialised,
            // and the buff effect plays facing 1 when the box is right of the target, otherwise
            // -1. Unknown ids and other buff types do nothing.
            Buff newBuff = null;
            string buffId = damageBoxData.buffId;
            Dictionary<string, BuffData> dic = GameData.Instance.buffDataDictionary;
            if (dic.ContainsKey(buffId))
            {
                BuffData buffData = dic[buffId];
                if (buffData.buffType == BuffType.Cure)
                {
                    newBuff = character.gameObject.AddComponent<BuffCure>();
                    newBuff.Init(buffData, character);
                    var direction = this.transform.position.x > character.transform.position.x
                        ? 1 : -1;
                    ParticleManager.Instance.PlayEffect(buffData.effectId, character.transform.position, 
                        character.transform, direction);
                }
            }
        }

        public static void CreateDamageBox(DamageBoxData damageBoxData, Character character
            , Vector3 basePosition, int direction, Vector3 projectileVelocity, ProjectileData projectileData = null, CharacterHurtBox hurtBox= null)
        {
            var damageBoxObj = ResourceManager.Instance.GetObjectFromPool("damage_box",
                true, 5, typeof(DamageBox), true);
            // If the pool returns nothing, no box is created.
            if (damageBoxObj != null)
            {
                // offset.x is multiplied by direction, so offset (1,0.5,0) with direction -1
                // places the box at base + (-1,0.5,0).
                damageBoxObj.transform.position = basePosition + new Vector3(direction * damageBoxData.offset.x
                                            , damageBoxData.offset.y, damageBoxData.offset.z);
                damageBoxObj.GetComponent<DamageBox>().Init(damageBoxData, character, projectileVelocity, projectileData, hurtBox);
            }
        }
    }
}
