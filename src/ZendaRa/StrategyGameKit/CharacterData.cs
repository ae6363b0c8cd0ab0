/*
 * Serializable character records: one row describing a character's stats, texts and assets, and
 * one row describing the cost and success rate of a combine. CharacterDataConfig groups the
 * character rows by modelId and quality.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[System.Serializable]
	public class CharacterComposeData
	{
        public string characterId;
        public string characterCompose1;
        public string characterCompose2;
        public int gold;
        public float successRate;
        public int successNeedGold;
    }

    [System.Serializable]
    public class CharacterData
    {
        public string id;
        public string modelId;
        public string attacks;
        /// <summary>
        /// Blood, attack and defence are private serialized fields. Each can be written through its
        /// property or its Set method, and both write the same field.
        /// </summary>
        [SerializeField]
        private float maxBlood;
        public float bloodStars;
        [SerializeField]
        private float attackValue;
        public float attackStars;
        [SerializeField]
        private float defenceValue = 1;
        public string resourcePath;
        public float attackRange;
        public string icon;
        public int gold;
        public float speed;
        public string name;
        public string destription;
        public string specialDescription;
        /// <summary>
        /// Used by CharacterDataConfig as an index into its quality lists, so it must be from 0 to
        /// 3.
        /// </summary>
        public int quality;
        public float crit;
        public ParticleType deathEffeckId;

        #region Properties
        public float MaxBlood
        {
            get { return maxBlood; }
            set { maxBlood = value; }
        }

        public void SetMaxBlood(float blood)
        {
            maxBlood = blood;
        }

        public float AttackValue
        {
            get { return attackValue; }
            set { attackValue = value; }
        }

        public void SetAttackValue(float value)
        {
            attackValue = value;
        }

        public float DefenceValue
        {
            get { return defenceValue; }
            set { defenceValue = value; }
        }

        public void SetDefenceValue(float value)
        {
            defenceValue = value;
        }
        #endregion

        /// <summary>
        /// Overwrites this instance field by field with the source's values, including the private
        /// serialized ones, so existing references to this object see the new data. Every field
        /// declared in the class is copied.
        /// </summary>
        public void Clone(CharacterData source)
        {
            id = source.id;
            modelId = source.modelId;
            attacks = source.attacks;
            maxBlood = source.maxBlood;
            bloodStars = source.bloodStars;
            attackValue = source.attackValue;
            attackStars = source.attackStars;
            defenceValue = source.defenceValue;
            resourcePath = source.resourcePath;
            attackRange = source.attackRange;
            icon = source.icon;
            gold = source.gold;
            speed = source.speed;
            crit = source.crit;
            name = source.name;
            specialDescription = source.specialDescription;
            destription = source.destription;
            quality = source.quality;
            deathEffeckId = source.deathEffeckId;
        }


    }
}
