/*
 * Gives 2D raycasts one shared empty hit result and exposes the inherited layer mask as an
 * overridable property, so a disabled cast can return a result without running any physics query.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// Raycasts that do not create garbage.
    /// </summary>
    public class NoAllocationRaycast : BasicRaycast
    {
        /// <summary>
        /// Default-valued hit whose collider is null; NoAllocationSmartcast returns this shared
        /// instance when it is disabled.
        /// </summary>
        public static RaycastHit2D EmptyRaycastHit;

        #region implemented abstract members of Raycast

        public override int LayerMask { get => layerMask; set => layerMask = value; }

        #endregion
    }
}
