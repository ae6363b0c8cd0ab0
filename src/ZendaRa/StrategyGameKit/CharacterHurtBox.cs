/*
 * Receives hits on one body part of a character. It pushes the character back, plays a hit effect,
 * hands the damage to the character and marks it dead once its blood is gone. The effects it
 * spawns are kept so DestroyEffect can hand them back to the pool later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class CharacterHurtBox : MonoBehaviour, IHurtable
    {
        public CharacterPart part;
        /// <summary>
        /// Found in a parent during Start if it was not assigned earlier.
        /// </summary>
        protected Character character;
        /// <summary>
        /// Created in Start, so Damage and DestroyEffect depend on Start having run first.
        /// </summary>
        private List<GameObject> effectList;

        public virtual Character Character { get { return character; } }

        void Awake()
        {
        }

        void Start()
        {
            if (character == null)
                character = gameObject.GetComponentInParent<Character>();

            if (character == null)
                Debug.LogError("Unable to find Enemy for EnemyHurtBox");

            this.effectList = new List<GameObject>();
        }

        public void DestroyEffect()
        {
            for (int i=0;i< effectList.Count;i++)
            {
                // A Unity object that has already been destroyed tests false here, so only live
                // effects go back to the pool.
                if (effectList[i])
                {
                    ResourceManager.Instance.ReturnObjectToPool(effectList[i]);
                }
            }
            effectList.Clear();
        }

        #region IHurtable
        public virtual void Damage(DamageInfo info)
        {
            DamageBoxData boxData = info.DamageBox.DamageBoxData;
            Vector3 damageCauserPosition = info.DamageBox.transform.position;
            Vector3 targetPosition = character.transform.position;

            // The value is -1 when the causer is to the right of the target. For example, a causer
            // at x=5 and a target at x=3 give -1, which pushes the target left; the effect below
            // is flipped to face the causer.
            int pushDirection = damageCauserPosition.x > targetPosition.x ? -1 : 1;

            #region Hit effect
            if (boxData.targetShift > 0.0f)
            {
                character.PushCharacter(boxData.targetShift, boxData.targetShiftTime, pushDirection);
            }

            // Defense parts take the push but spawn no hit effect.
            if (part != CharacterPart.Defense)
            {
                if (character.CharacterType == CharacterType.Ragdoll)
                {
                    GameObject go = ParticleManager.Instance.PlayEffect
                        (ParticleType.Clastic, damageCauserPosition, character.transform, -pushDirection);
                    effectList.Add(go);
                }
                else
                {
                    GameObject go = ParticleManager.Instance.PlayEffect
                        (info.DamageBox.DamageBoxData.targetEffectId, damageCauserPosition, character.transform, -pushDirection);
                    effectList.Add(go);
                }
            }

            #endregion

            // The hit takes the shot's attack value times the box's rate from the character.
            info.CharacterPart = part;
            info.BoneName = name;
            character.Damage(info, info.ProjectileData != null ? info.ProjectileData.attackValue * boxData.damageRate : boxData.damageRate);

            // This check runs after the push and the effect, so a killing hit still shows both.
            if (character.Blood <= 0)
            {
                character.State = CharacterState.Dead;
                return;
            }
        }

        #endregion
    }
}
