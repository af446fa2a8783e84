// Stand-in for Unity's UnityEngine.Physics and RaycastHit: rays against the world box of every active,
// enabled collider of the scene (the front faces of a mesh collider's mesh), nearest first, with the
// layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider colliderValue;
        internal Vector3 pointValue;
        internal float distanceValue;

        public Collider collider { get { return colliderValue; } }
        public Transform transform { get { return colliderValue == null ? null : colliderValue.transform; } }
        public Vector3 point { get { return pointValue; } }
        public float distance { get { return distanceValue; } }
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Cast(ray, Mathf.Infinity, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return Cast(ray, maxDistance, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return RaycastAll(new Ray(origin, direction));
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance);
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in GameObject.all)
            {
                if (((1 << go.layer) & layerMask) == 0 || !go.Live)
                    continue;
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    float distance;
                    if (collider == null || !collider.enabled || collider.destroyed || !collider.HasShape)
                        continue;
                    MeshCollider meshCollider = collider as MeshCollider;
                    // Any collider but a mesh collider is hit at its world bounds box, so spheres,
                    // capsules and rotated boxes are hit where their enclosing box is, unlike
                    // Unity, which tests the collider's true shape.
                    if ((meshCollider != null ? meshCollider.Hit(ray, out distance) : Enter(ray, collider.bounds, out distance)) && distance <= maxDistance)
                        hits.Add(new RaycastHit { colliderValue = collider, pointValue = ray.origin + ray.direction * distance, distanceValue = distance });
                }
            }
            // Hits come out nearest first here, while Unity's RaycastAll returns them in no set
            // order.
            hits.Sort((a, b) => a.distanceValue.CompareTo(b.distanceValue));
            return hits;
        }

        /// <summary>Where the ray enters the box; a ray that starts inside does not hit it, as in Unity.</summary>
        internal static bool Enter(Ray ray, Bounds box, out float distance)
        {
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z };
            float[] hi = { box.max.x, box.max.y, box.max.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / direction[i];
                float t2 = (hi[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }
}
