/*
 * A short 2D probe fixed to a transform. The ray starts Length back from the point Extent away
 * from the transform and reaches LookAhead past that point, so a hit's fraction tells how deep the
 * point is inside a collider (negative offset) or how near it is to one. RaycastType picks the
 * direction: down for the feet, up for the head, left or right for the sides.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public abstract class BasicRaycast
    {
        protected int layerMask;
        protected float length;

        public abstract int LayerMask { get; set; }

        public virtual float Length { get => length; set => length = value; }

        public virtual float LookAhead { get; set; }

        /// <summary>
        /// Offset from the transform's position to the probed point.
        /// </summary>
        public virtual Vector3 Extent { get; set; }

        public virtual MyRaycastType RaycastType { get; set; }

        public virtual Transform Transform { get; set; }

        public virtual bool Disabled { get; set; }

        /// <summary>
        /// Where the ray starts: the probed point moved back along the ray by Length.
        /// </summary>
        public virtual Vector3 WorldPosition
        {
            get { return Transform.position + Extent - GetDirection() * Length; }
        }

        public virtual Vector3 GetDirection()
        {
            if (RaycastType.Contains(MyRaycastType.FOOT))
            {
                return Vector3.down;
            }
            if (RaycastType.Contains(MyRaycastType.HEAD))
            {
                return Vector3.up;
            }
            if (RaycastType.Contains(MyRaycastType.SIDE_LEFT))
            {
                return Vector3.left;
            }
            if (RaycastType.Contains(MyRaycastType.SIDE_RIGHT))
            {
                return Vector3.right;
            }
            return Vector3.zero;
        }

        public virtual RaycastHit2D GetRaycastHit()
        {
            if (Disabled)
            {
                return default(RaycastHit2D);
            }
            return Physics2D.Raycast(WorldPosition, GetDirection(), Length + LookAhead, LayerMask);
        }
    }
}
