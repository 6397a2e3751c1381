// Stand-in for the Unity engine's physics queries: rays, sphere casts and overlaps tested against the world bounds
// of the enabled colliders in the scene (boxes, not exact shapes). A cast starting inside a collider's box does not
// hit it, as in the engine. Also RaycastHit and Bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Gravity is read-only in this stub, unlike Unity, where Physics.gravity can also be set.
        /// </summary>
        public static Vector3 gravity { get; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAgainst(origin, direction, 0f, maxDistance, layerMask, null, true, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAgainst(ray.origin, ray.direction, 0f, maxDistance, layerMask, null, true, out hitInfo);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAgainst(origin, direction, radius, maxDistance, layerMask, null, true, out hitInfo);
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAll(origin, direction, 0f, maxDistance, layerMask, results);
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAll(origin, direction, radius, maxDistance, layerMask, results);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<Collider>();
            foreach (var c in Candidates(layerMask, null, true))
            {
                var b = c.bounds;
                if ((b.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        /// <summary>The nearest hit of a ray (radius 0) or swept sphere against the collider boxes.</summary>
        internal static bool CastAgainst(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, Collider ignore, bool hitTriggers, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Candidates(layerMask, ignore, hitTriggers))
                if (Cast(c, origin, direction, radius, maxDistance, out var h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            return found;
        }

        static int CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, RaycastHit[] results)
        {
            int n = 0;
            foreach (var c in Candidates(layerMask, null, true))
                if (n < results.Length && Cast(c, origin, direction, radius, maxDistance, out var h)) results[n++] = h;
            return n;
        }

        static IEnumerable<Collider> Candidates(int layerMask, Collider ignore, bool hitTriggers)
        {
            Collider.all.RemoveAll(c => c.isDestroyed);
            foreach (var c in Collider.all.ToArray())
                if (c != ignore && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && (hitTriggers || !c.isTrigger))
                    yield return c;
        }

        /// <summary>Slab test of the ray against the box grown by the radius; a start inside the box is no hit.</summary>
        static bool Cast(Collider c, Vector3 o, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            var d = dir.normalized;
            var b = c.bounds;
            // Growing the box by the radius on every axis keeps square corners, so a sphere swept
            // past an edge or corner can hit here where the same sweep in Unity, even against a
            // real box, would miss.
            var min = b.min - Vector3.one * radius; var max = b.max + Vector3.one * radius;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity, sign = 0;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i], s = -1;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; s = 1; }
                if (t1 > tEnter) { tEnter = t1; axis = i; sign = s; }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (axis < 0 || tEnter < 0 || tEnter > maxDistance) return false;
            // The normal is always a face axis of the box, where Unity gives the collided shape's
            // own surface normal, so the two differ for spheres, capsules and turned boxes.
            var normal = Vector3.zero; normal[axis] = sign;
            var at = o + d * tEnter;
            hit = new RaycastHit { collider = c, distance = tEnter, normal = normal, point = radius > 0 ? b.ClosestPoint(at) : at };
            return true;
        }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        /// <summary>The engine fills it from a mesh collider's UVs; the stand-in has no meshes, so it stays zero.</summary>
        public Vector2 textureCoord => Vector2.zero;
        /// <summary>The transform of the collider's Rigidbody if it has one, else of the collider.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var body = collider.GetComponentInParent<Rigidbody>();
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public partial struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        /// <summary>
        /// Min and max are read-only in this stub, unlike Unity's Bounds, which lets both be set.
        /// </summary>
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
        public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
        internal Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);
    }
}
