// Stand-in for UnityEngine.Physics2D, RaycastHit2D, RigidbodyType2D and ForceMode2D (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Static = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal float m_Distance, m_Fraction;

        public Collider2D collider => m_Collider;
        public float fraction { get => m_Fraction; set => m_Fraction = value; }
    }

    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly List<RaycastHit2D> found = new List<RaycastHit2D>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Cast(origin, Vector2.zero, 0f, direction, distance, layerMask);
            return found.Count > 0 ? found[0] : new RaycastHit2D();
        }

        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results,
            float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // A turned box counts as its axis-aligned bounding box.
            float c = Math.Abs(Mathf.Cos(angle * Mathf.Deg2Rad)), s = Math.Abs(Mathf.Sin(angle * Mathf.Deg2Rad));
            Vector2 he = new Vector2(c * size.x + s * size.y, s * size.x + c * size.y) * 0.5f;
            return Copy(Cast(origin, he, 0f, direction, distance, layerMask), results);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results,
            float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Copy(Cast(origin, Vector2.zero, radius, direction, distance, layerMask), results);
        }

        static int Copy(List<RaycastHit2D> hits, RaycastHit2D[] results)
        {
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++)
                results[i] = hits[i];
            return n;
        }

        // Sweeps the query shape (a box of half extents qhe rounded by qr) from origin along direction
        // up to distance; distance 0 or no direction makes it an overlap test. Hits come sorted by distance.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 qhe, float qr, Vector2 direction, float distance, int layerMask)
        {
            found.Clear();
            Vector2 dir = direction.normalized;
            if (distance < 0f || float.IsNaN(distance))
                distance = 0f;
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                col.GetWorldShape(out Vector2 c, out Vector2 he, out float r);
                float t = Sweep(origin - c, dir, he + qhe, r + qr);
                if (t < 0f || t > distance)
                    continue;
                found.Add(new RaycastHit2D
                {
                    m_Collider = col, m_Distance = t, m_Fraction = float.IsInfinity(distance) || distance == 0f ? 0f : t / distance
                });
            }
            found.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return found;
        }

        // Time at which the ray p + d*t (p relative to the shape's center) first touches a box of half
        // extents he rounded by r: 0 if it starts inside, -1 if never.
        static float Sweep(Vector2 p, Vector2 d, Vector2 he, float r)
        {
            if ((ClosestPoint(Vector2.zero, he, r, p) - p).sqrMagnitude <= 1E-10f)
                return 0f;
            float tin = 0f, tout = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float e = he[i] + r;
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (Math.Abs(p[i]) > e)
                        return -1f;
                    continue;
                }
                float t1 = (-e - p[i]) / d[i], t2 = (e - p[i]) / d[i];
                tin = Math.Max(tin, Math.Min(t1, t2));
                tout = Math.Min(tout, Math.Max(t1, t2));
            }
            if (tin > tout)
                return -1f;
            Vector2 q = p + d * tin;
            if (r <= 0f || Math.Abs(q.x) <= he.x || Math.Abs(q.y) <= he.y)
                return tin;
            // Entered the expanded box by a corner square: meet the corner's circle instead.
            Vector2 m = p - new Vector2(Math.Sign(q.x) * he.x, Math.Sign(q.y) * he.y);
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
            return disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
        }

        internal static Vector2 ClosestPoint(Vector2 c, Vector2 he, float r, Vector2 p)
        {
            Vector2 q = new Vector2(Mathf.Clamp(p.x, c.x - he.x, c.x + he.x), Mathf.Clamp(p.y, c.y - he.y, c.y + he.y));
            Vector2 d = p - q;
            return d.sqrMagnitude > r * r ? q + d.normalized * r : p;
        }

        // One fixed step, called by the frame loop: forces and gravity change velocities, velocities move
        // the bodies' transforms. There is no collision response.
        internal static void Step(float dt)
        {
            if (dt <= 0f)
                return;
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.Integrate(dt);
        }
    }
}
