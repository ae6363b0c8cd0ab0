/*
 * Casts a fixed short ray from the owner's world position along its rotated direction and keeps a
 * reference to the mob it belongs to. A disabled cast returns the shared empty hit instead of
 * querying physics.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class NoAllocationSmartcast : NoAllocationRaycast, IRaycastColliderWithIMob
    {
        protected const float minFeetLength = 0.33f;
        protected IMob character;
        #region IRaycastColliderWithIMob implementation
        public IMob Mob { get => character; set => character = value; }
        #endregion
        #region implemented abstract members of Raycast
        /// <summary>
        /// The getter always reports minFeetLength (0.33); GetRaycastHit then adds LookAhead to
        /// this value.
        /// </summary>
        public override float Length { get => minFeetLength; set => length = value; }
        #endregion
        public override RaycastHit2D GetRaycastHit()
        {
            if (Disabled)
            {
                return EmptyRaycastHit;
            }

            Vector3 worldPosition = WorldPosition;

            // The local direction is turned by the transform's rotation, so a rotated character
            // casts along its own frame.
            Vector3 worldDirection = Transform.rotation * GetDirection();

            float worldLength = Length + LookAhead;

            return Physics2D.Raycast(worldPosition, worldDirection, worldLength, LayerMask);
        }
    }
}
