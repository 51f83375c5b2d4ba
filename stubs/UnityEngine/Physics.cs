// Stand-in for the engine's 2-D physics queries (not the engine): colliders placed by their
// transform, ray casts, point tests and overlap tests. No forces, no bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        protected abstract Vector2[] LocalPoints();

        internal Vector2[] WorldPoints() => LocalPoints().Select(p => (Vector2)transform.TransformPoint(p)).ToArray();

        public bool OverlapPoint(Vector2 point) => Physics2D.Contains(WorldPoints(), point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }

        protected override Vector2[] LocalPoints()
        {
            Vector2 h = size / 2f;
            return new[] { offset + new Vector2(-h.x, -h.y), offset + new Vector2(h.x, -h.y), offset + new Vector2(h.x, h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        protected override Vector2[] LocalPoints() => points;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;

        internal static IEnumerable<Collider2D> Colliders()
            => Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            best.distance = float.PositiveInfinity;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2[] shape = c.WorldPoints();
                RaycastHit2D hit = default;
                // A ray that starts inside a collider hits it at distance 0, as Unity does by
                // default, but this stub has no Physics2D.queriesStartInColliders setting to turn
                // that off.
                if (Contains(shape, origin))
                    hit = new RaycastHit2D { collider = c, point = origin, normal = -dir, distance = 0 };
                else if (dir != Vector2.zero)
                {
                    for (int i = 0; i < shape.Length; i++)
                    {
                        Vector2 a = shape[i], b = shape[(i + 1) % shape.Length];
                        float t = RaySegment(origin, dir, a, b);
                        if (t < 0 || (hit.collider != null && t >= hit.distance)) continue;
                        Vector2 edge = b - a;
                        Vector2 n = new Vector2(edge.y, -edge.x).normalized;
                        if (Vector2.Dot(n, dir) > 0) n = -n;
                        hit = new RaycastHit2D { collider = c, point = origin + dir * t, normal = n, distance = t };
                    }
                }
                if (hit.collider == null || hit.distance > distance) continue;
                if (hit.distance < best.distance || (hit.distance == best.distance && c.gameObject.id > best.collider.gameObject.id)) best = hit;
            }
            return best.collider == null ? default : best;
        }

        /// <summary>Distance along the ray to the segment ab, or -1.</summary>
        static float RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float denom = d.x * e.y - d.y * e.x;
            if (Math.Abs(denom) < 1e-9f) return -1;
            Vector2 ao = a - o;
            float t = (ao.x * e.y - ao.y * e.x) / denom;
            float u = (ao.x * d.y - ao.y * d.x) / denom;
            return t >= 0 && u >= 0 && u <= 1 ? t : -1;
        }

        internal static bool Contains(Vector2[] shape, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = shape.Length - 1; i < shape.Length; j = i++)
            {
                if ((shape[i].y > p.y) != (shape[j].y > p.y) &&
                    p.x < (shape[j].x - shape[i].x) * (p.y - shape[i].y) / (shape[j].y - shape[i].y) + shape[i].x)
                    inside = !inside;
            }
            return inside;
        }

        internal static bool Overlap(Vector2[] a, Vector2[] b)
        {
            if (a.Max(p => p.x) < b.Min(p => p.x) || b.Max(p => p.x) < a.Min(p => p.x) ||
                a.Max(p => p.y) < b.Min(p => p.y) || b.Max(p => p.y) < a.Min(p => p.y)) return false;
            if (Contains(a, b[0]) || Contains(b, a[0])) return true;
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 a1 = a[i], a2 = a[(i + 1) % a.Length];
                for (int j = 0; j < b.Length; j++)
                {
                    float t = RaySegment(a1, a2 - a1, b[j], b[(j + 1) % b.Length]);
                    if (t >= 0 && t <= 1) return true;
                }
            }
            return false;
        }
    }
}
