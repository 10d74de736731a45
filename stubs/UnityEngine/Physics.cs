// Stands in for the Unity engine: box colliders and the physics queries, computed from the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>center and size are in the object's local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal Vector3 WorldHalf
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Only enabled box colliders reached from the scene roots take part in these queries,
        /// whereas Unity's queries also hit sphere, capsule and mesh colliders.
        /// </summary>
        static List<BoxCollider> Colliders()
        {
            List<BoxCollider> all = new List<BoxCollider>();
            foreach (GameObject root in Engine.roots.ToArray())
                foreach (BoxCollider c in root.GetComponentsInChildren<BoxCollider>())
                    if (c.enabled) all.Add(c);
            return all;
        }

        static Vector3[] Axes(Quaternion q) { return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }; }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        /// <summary>Every collider whose oriented box meets the given one (separating axes; touching counts).</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            // orientation must be passed here, while Unity defaults it to Quaternion.identity and
            // also takes a layer mask.
            Vector3[] a = Axes(orientation);
            List<Collider> found = new List<Collider>();
            foreach (BoxCollider c in Colliders())
            {
                Vector3[] b = Axes(c.transform.rotation);
                Vector3 bh = c.WorldHalf, d = c.WorldCenter - center;
                List<Vector3> axes = new List<Vector3>(a);
                axes.AddRange(b);
                foreach (Vector3 u in a)
                    foreach (Vector3 v in b)
                    {
                        Vector3 n = Vector3.Cross(u, v);
                        if (n.magnitude > 1e-4f) axes.Add(n.normalized);
                    }
                bool separated = false;
                foreach (Vector3 axis in axes)
                {
                    float ra = 0, rb = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        ra += Get(halfExtents, i) * Math.Abs(Vector3.Dot(a[i], axis));
                        rb += Get(bh, i) * Math.Abs(Vector3.Dot(b[i], axis));
                    }
                    if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb + 1e-5f) { separated = true; break; }
                }
                if (!separated) found.Add(c);
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>The nearest collider the ray enters within maxDistance; one holding the origin is left out.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (BoxCollider c in Colliders())
            {
                Vector3[] axes = Axes(c.transform.rotation);
                Vector3 h = c.WorldHalf, p = origin - c.WorldCenter;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Vector3.Dot(p, axes[i]), v = Vector3.Dot(dir, axes[i]), e = Get(h, i);
                    if (Math.Abs(v) < 1e-9f) { miss = Math.Abs(o) > e; continue; }
                    float t1 = (-e - o) / v, t2 = (e - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || enter > exit || enter < 0 || enter > best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c, distance = enter, point = origin + dir * enter };
            }
            return hitInfo.collider != null;
        }
    }
}
