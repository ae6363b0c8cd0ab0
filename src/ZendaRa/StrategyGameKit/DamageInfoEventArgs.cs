/*
 * Wraps a DamageInfo for event handlers. Through UpdateDamageInfoEventArgs, one instance can be
 * filled and reused for each new hit.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DamageInfoEventArgs : System.EventArgs
    {
        public DamageInfoEventArgs() { }

        public DamageInfoEventArgs(DamageInfo damageInfo)
        {
            DamageInfo = damageInfo;
        }

        #region Properties
        public DamageInfo DamageInfo { get; protected set; }
        #endregion

        #region Methods
        public virtual void UpdateDamageInfoEventArgs(DamageInfo damageInfo)
        {
            DamageInfo = damageInfo;
        }
        #endregion
    }
}
