// Stand-in for Unity's 2D physics: bodies move by their velocity (no gravity, no collisions),
// box triggers send OnTriggerEnter2D once when an overlap starts, and the two queries the game
// makes (Raycast, OverlapCircleAll) run over active box colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = transform.position + Vector3.Scale(s, offset);
            var half = new Vector2(System.Math.Abs(s.x * size.x) / 2, System.Math.Abs(s.y * size.y) / 2);
            min = c - half;
            max = c + half;
        }
    }

    /// <summary>
    /// Only point and collider are kept; Unity's hit also reports normal, distance and fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> s_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static BoxCollider2D[] Colliders()
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToArray();
        }

        internal static void Step()
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * Time.deltaTime);
            }
            BoxCollider2D[] colliders = Colliders();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // Any pair where one box is a trigger is tested here, with no Rigidbody2D
                    // needed. Unity raises trigger messages only when at least one of the two
                    // colliders has a Rigidbody2D.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    a.Bounds(out Vector2 amin, out Vector2 amax);
                    b.Bounds(out Vector2 bmin, out Vector2 bmax);
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y) continue;
                    touching.Add((a, b));
                    // Only the start of an overlap is reported; unlike Unity, this stub never
                    // sends OnTriggerStay2D or OnTriggerExit2D.
                    if (s_touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            }
            s_touching = touching;
        }

        static void Send(Collider2D to, Collider2D other)
        {
            if (!to || !other) return;
            foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Send("OnTriggerEnter2D", other);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (BoxCollider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector2 min, out Vector2 max);
                float tmin = 0, tmax = distance;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref tmin, ref tmax) || !Slab(origin.y, direction.y, min.y, max.y, ref tmin, ref tmax)) continue;
                if (tmin < bestT)
                {
                    bestT = tmin;
                    best = new RaycastHit2D { collider = c, point = origin + direction * tmin };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tmin = System.Math.Max(tmin, System.Math.Min(t1, t2));
            tmax = System.Math.Min(tmax, System.Math.Max(t1, t2));
            return tmin <= tmax;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c =>
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float dx = System.Math.Max(min.x - point.x, System.Math.Max(0, point.x - max.x));
                float dy = System.Math.Max(min.y - point.y, System.Math.Max(0, point.y - max.y));
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }
    }
}
