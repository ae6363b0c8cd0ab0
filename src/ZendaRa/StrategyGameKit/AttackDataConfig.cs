/*
 * Holds the attack, projectile, damage box and buff tables as lists. Init turns each list into an
 * id-keyed dictionary that shares the same row objects, so lookups work only after Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class AttackDataConfig
    {
        #region Config
        public List<AttackData> attackDataList;
        public Dictionary<string, AttackData> attackDataDictionary;

        public List<ProjectileData> projectileDataList;
        public Dictionary<string, ProjectileData> projectileDataDictionary;

        public List<DamageBoxData> damageBoxDataList;
        public Dictionary<string, DamageBoxData> damageBoxDataDictionary;

        public List<BuffData> buffDataList;
        public Dictionary<string, BuffData> buffDataDictionary;
        #endregion

        public void Init()
        {
            // Each list must be non-null, and ids must be unique and non-null, or ToDictionary
            // throws.
            attackDataDictionary = attackDataList.ToDictionary(ad => ad.id, ad => ad);

            projectileDataDictionary = projectileDataList.ToDictionary(pd => pd.id, pd => pd);

            damageBoxDataDictionary = damageBoxDataList.ToDictionary(dd => dd.id, dd => dd);

            buffDataDictionary = buffDataList.ToDictionary(bd => bd.id, bd => bd);
        }
    }
}
