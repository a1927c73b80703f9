// Stand-in for UnityEngine.Physics (Unity 4 API): ray and line tests against the enabled colliders of active scene objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            foreach (GameObject g in Host.scene.ToArray())
                foreach (Component c in g.components) if (c is Collider k && k.live) yield return k;
        }

        // Nearest hit first; the default mask skips layer 2 (Ignore Raycast) as Unity's does.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = ~4)
        {
            hit = default(RaycastHit);
            bool any = false;
            foreach (Collider k in Colliders())
                if ((1 << k.gameObject.layer & layerMask) != 0 && k.Raycast(ray, out RaycastHit h, maxDistance) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
            return any;
        }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out RaycastHit h, maxDistance); }

        // Whether the segment a->b crosses a box; boxes that hold a are not seen (as Unity's physics does not hit from inside).
        public static bool Linecast(Vector3 a, Vector3 b)
        {
            foreach (Collider k in Colliders())
            {
                k.Box(out Vector3 c, out Vector3 e);
                float t0 = 0, t1 = 1;
                bool inside = true;
                for (int i = 0; i < 3 && t0 <= t1; i++)
                {
                    float p = a[i], d = b[i] - p, lo = c[i] - e[i], hi = c[i] + e[i];
                    inside &= p >= lo && p <= hi;
                    if (d == 0) { if (p < lo || p > hi) t1 = -1; continue; }
                    float u = (lo - p) / d, v = (hi - p) / d;
                    t0 = System.Math.Max(t0, System.Math.Min(u, v)); t1 = System.Math.Min(t1, System.Math.Max(u, v));
                }
                if (t0 <= t1 && !inside) return true;
            }
            return false;
        }
    }
}
