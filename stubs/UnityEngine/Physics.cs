// Stand-in for Unity's 3D physics queries: axis-aligned box colliders, raycasts and trigger overlap.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of the given size around its transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal float Min(int axis) { return transform.position[axis] - size[axis] / 2; }
        internal float Max(int axis) { return transform.position[axis] + size[axis] / 2; }

        internal bool Overlaps(BoxCollider other)
        {
            return Enumerable.Range(0, 3).All(a => Min(a) < other.Max(a) - 0.001f && other.Min(a) < Max(a) - 0.001f);
        }

        /// <summary>Distance along the ray to the box, or null; a box that holds the origin is not hit.</summary>
        internal float? Hit(Vector3 origin, Vector3 direction, float maxDistance)
        {
            if (Enumerable.Range(0, 3).All(a => Min(a) < origin[a] && origin[a] < Max(a))) return null;
            float near = 0, far = maxDistance;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(direction[a]) < 1e-9f)
                {
                    if (origin[a] < Min(a) || origin[a] > Max(a)) return null;
                    continue;
                }
                float t1 = (Min(a) - origin[a]) / direction[a], t2 = (Max(a) - origin[a]) / direction[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            return near;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider of an active object along the ray, triggers included.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in Engine.colliders.OfType<BoxCollider>().Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                // Distance and maxDistance here are in multiples of the direction's length. Unity
                // normalizes the direction first.
                var t = box.Hit(origin, direction, maxDistance);
                if (t.HasValue && t.Value < best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { point = origin + direction * t.Value, distance = t.Value, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.MaxValue);
        }
    }
}
