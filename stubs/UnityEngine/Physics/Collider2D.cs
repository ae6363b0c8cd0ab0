// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D (Unity engine).
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        // World shape as a box (center, half extents) rounded by a radius: a box has radius 0,
        // a circle half extents 0. Rotated boxes count as their axis-aligned bounding box.
        internal abstract void GetWorldShape(out Vector2 center, out Vector2 halfExtents, out float radius);

        internal Vector2 WorldCenter(out Vector3 scale, out Quaternion rotation)
        {
            Transform t = transform;
            scale = t.lossyScale;
            rotation = t.rotation;
            return (Vector2)(t.position + rotation * new Vector3(offset.x * scale.x, offset.y * scale.y, 0f));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetWorldShape(out Vector2 center, out Vector2 halfExtents, out float radius)
        {
            center = WorldCenter(out Vector3 s, out Quaternion q);
            Vector3 ex = q * new Vector3(size.x * s.x * 0.5f, 0f, 0f), ey = q * new Vector3(0f, size.y * s.y * 0.5f, 0f);
            halfExtents = new Vector2(Math.Abs(ex.x) + Math.Abs(ey.x), Math.Abs(ex.y) + Math.Abs(ey.y));
            radius = 0f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void GetWorldShape(out Vector2 center, out Vector2 halfExtents, out float radius)
        {
            center = WorldCenter(out Vector3 s, out Quaternion q);
            halfExtents = Vector2.zero;
            radius = this.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }
}
