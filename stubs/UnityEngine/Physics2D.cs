// Stand-in for Unity's engine API (plain 2D physics: rigidbodies moved by velocity, trigger overlap messages, layers)
// written for running the project's code on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float m = mass > 0f ? mass : 1f;
            velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Extents(Vector3 scale) => Vector2.zero;
        internal static Vector2 BoxExtents(Vector2 size, Vector3 s) => new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
        internal virtual bool IsCircle => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents(Vector3 s) => BoxExtents(size, s);
    }

    // Tested as an axis-aligned box.
    public sealed class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents(Vector3 s) => BoxExtents(size, s);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool IsCircle => true;
        internal override Vector2 Extents(Vector3 s)
        {
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Vector2(r, r);
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Gameplay"; names[9] = "PlayerUnit"; names[10] = "EnemyUnit"; names[11] = "PlayerBullet";
            names[12] = "EnemyBullet"; names[13] = "Item";
        }
        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(names, name);
    }

    public static class Physics2D
    {
        static readonly uint[] ignoreMask = new uint[32];
        static HashSet<long> contacts = new HashSet<long>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (a < 0 || a > 31 || b < 0 || b > 31) return;
            if (ignore) { ignoreMask[a] |= 1u << b; ignoreMask[b] |= 1u << a; }
            else { ignoreMask[a] &= ~(1u << b); ignoreMask[b] &= ~(1u << a); }
        }

        internal static void ClearContacts() => contacts.Clear();

        internal struct ShapeData
        {
            public Collider2D c;
            public float cx, cy, hx, hy;
            public bool circle;
            public int layer;
        }

        internal static ShapeData Shape(Collider2D c)
        {
            var t = c.transform;
            var scale = t.lossyScale;
            var p = t.position;
            var e = c.Extents(scale);
            return new ShapeData { c = c, cx = p.x, cy = p.y, hx = e.x, hy = e.y, circle = c.IsCircle, layer = c.gameObject.layer };
        }

        static bool Overlap(in ShapeData a, in ShapeData b)
        {
            if (a.circle && b.circle)
            {
                float dx = a.cx - b.cx, dy = a.cy - b.cy, r = a.hx + b.hx;
                return dx * dx + dy * dy <= r * r;
            }
            if (!a.circle && !b.circle)
                return Math.Abs(a.cx - b.cx) <= a.hx + b.hx && Math.Abs(a.cy - b.cy) <= a.hy + b.hy;
            var circle = a.circle ? a : b;
            var box = a.circle ? b : a;
            float qx = Math.Clamp(circle.cx, box.cx - box.hx, box.cx + box.hx) - circle.cx;
            float qy = Math.Clamp(circle.cy, box.cy - box.hy, box.cy + box.hy) - circle.cy;
            return qx * qx + qy * qy <= circle.hx * circle.hx;
        }

        // One fixed step: move bodies by velocity, then send OnTriggerEnter2D for newly overlapping pairs.
        internal static void Simulate(float dt)
        {
            var shapes = new List<ShapeData>();
            foreach (var go in Runtime.objects.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (var comp in go.components)
                    if (comp is Rigidbody2D rb && !rb.destroyed)
                    {
                        var t = go.transform;
                        // Bodies move only by their velocity: no gravity, drag or collision
                        // response is applied, whereas Unity's dynamic Rigidbody2D also falls
                        // under Physics2D.gravity scaled by gravityScale.
                        if (rb.velocity.x != 0f || rb.velocity.y != 0f) t.position += (Vector3)(rb.velocity * dt);
                    }
            }
            foreach (var go in Runtime.objects)
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (var comp in go.components)
                    if (comp is Collider2D col && col.enabled && !col.destroyed) shapes.Add(Shape(col));
            }
            shapes.Sort((a, b) => (a.cx - a.hx).CompareTo(b.cx - b.hx));

            var current = new HashSet<long>();
            var fresh = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                var a = shapes[i];
                float maxX = a.cx + a.hx;
                uint ignore = a.layer >= 0 && a.layer < 32 ? ignoreMask[a.layer] : 0u;
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var b = shapes[j];
                    if (b.cx - b.hx > maxX) break;
                    if (b.layer >= 0 && b.layer < 32 && (ignore & (1u << b.layer)) != 0) continue;
                    if (a.c.gameObject == (object)b.c.gameObject || !Overlap(a, b)) continue;
                    int ia = a.c.instanceId, ib = b.c.instanceId;
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    current.Add(key);
                    if (!contacts.Contains(key)) fresh.Add((a.c, b.c));
                }
            }
            contacts = current;
            foreach (var (a, b) in fresh)
            {
                if (a.destroyed || b.destroyed) continue;
                // Every newly overlapping pair of enabled colliders gets OnTriggerEnter2D, even
                // when neither collider is a trigger and neither object has a Rigidbody2D, both of
                // which Unity requires. No OnTriggerStay2D, OnTriggerExit2D or OnCollision
                // messages are ever sent.
                SendTrigger(a.gameObject, b);
                if (a.destroyed || b.destroyed) continue;
                SendTrigger(b.gameObject, a);
            }
        }

        static void SendTrigger(GameObject go, Collider2D other)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Runtime.SendTo(mb, "OnTriggerEnter2D", other);
        }
    }
}
