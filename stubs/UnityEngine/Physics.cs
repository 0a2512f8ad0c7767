// Stand-in for Unity's physics queries: Collider, SphereCollider, CapsuleCollider, LayerMask,
// RaycastHit and Physics.Raycast, which tests the enabled sphere and capsule colliders of the scene.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public class Collider : Component
    {
        bool colliderEnabled = true;
        public bool enabled { get => colliderEnabled; set => colliderEnabled = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // the distance along the ray to where it enters the collider, or -1
        internal virtual float Intersect(Ray ray, out Vector3 normal) { normal = Vector3.zero; return -1; }

        // the product of the local scales up the parent chain (Unity's lossy scale without skew)
        internal Vector3 LossyScale()
        {
            var s = Vector3.one;
            for (var t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        // the entry distance of a ray (unit direction) into a sphere, or -1 when it misses or starts inside
        internal static float SphereEntry(Ray ray, Vector3 centre, float radius)
        {
            var oc = ray.origin - centre;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius, d = b * b - c;
            if (c <= 0 || d < 0) return -1;
            float t = -b - Mathf.Sqrt(d);
            return t >= 0 ? t : -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        Vector3 WorldCentre => transform.TransformPoint(center);
        float WorldRadius { get { var s = LossyScale(); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }

        public override Bounds bounds => new Bounds(WorldCentre, Vector3.one * (2 * WorldRadius));

        internal override float Intersect(Ray ray, out Vector3 normal)
        {
            var c = WorldCentre;
            float t = SphereEntry(ray, c, WorldRadius);
            normal = t < 0 ? Vector3.zero : (ray.GetPoint(t) - c).normalized;
            return t;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        // the world segment between the centres of the two end spheres, and the world radius
        void World(out Vector3 a, out Vector3 b, out float r)
        {
            var s = LossyScale();
            float axisScale = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            r = radius * (direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z));
            float half = Math.Max(0, height * axisScale * 0.5f - r);
            var axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up);
            var c = transform.TransformPoint(center);
            a = c - axis * half; b = c + axis * half;
        }

        static Vector3 Closest(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a;
            float len = ab.sqrMagnitude;
            return len == 0 ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        public override Bounds bounds
        {
            get
            {
                World(out var a, out var b, out float r);
                var box = new Bounds(a, Vector3.one * (2 * r));
                box.Encapsulate(b - Vector3.one * r);
                box.Encapsulate(b + Vector3.one * r);
                return box;
            }
        }

        internal override float Intersect(Ray ray, out Vector3 normal)
        {
            World(out var a, out var b, out float r);
            normal = Vector3.zero;
            if ((ray.origin - Closest(a, b, ray.origin)).sqrMagnitude <= r * r) return -1;
            float best = -1;
            foreach (var end in new[] { a, b })
            {
                float t = SphereEntry(ray, end, r);
                if (t >= 0 && (best < 0 || t < best)) best = t;
            }
            // the side of the cylinder: solve in the plane across the axis
            var axis = b - a;
            float len = axis.magnitude;
            if (len > 0)
            {
                axis /= len;
                var d = ray.direction - axis * Vector3.Dot(ray.direction, axis);
                var o = (ray.origin - a) - axis * Vector3.Dot(ray.origin - a, axis);
                float qa = d.sqrMagnitude, qb = Vector3.Dot(o, d), qc = o.sqrMagnitude - r * r, disc = qb * qb - qa * qc;
                if (qa > 0 && disc >= 0)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / qa, along = Vector3.Dot(ray.GetPoint(t) - a, axis);
                    if (t >= 0 && along >= 0 && along <= len && (best < 0 || t < best)) best = t;
                }
            }
            if (best >= 0)
            {
                var p = ray.GetPoint(best);
                normal = (p - Closest(a, b, p)).normalized;
            }
            return best;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// This setting is stored but no query in this stub reads it, unlike Unity, which applies
        /// it to raycasts against mesh colliders.
        /// </summary>
        public static bool queriesHitBackfaces { get; set; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider), false))
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                // Only SphereCollider and CapsuleCollider override Intersect, so any other
                // collider gets -1 from the base method and is never hit.
                float t = c.Intersect(ray, out var normal);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = c };
                found = true;
            }
            return found;
        }
    }
}
