// Stand-in for UnityEngine.Collider and BoxCollider (Unity 4 API): boxes in world space for picking (rays look along +z).
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal bool live { get { return enabled && gameObject.live; } }
        internal abstract void Box(out Vector3 center, out Vector3 extents);
        public Bounds bounds { get { Box(out Vector3 c, out Vector3 e); return new Bounds(c, e * 2); } }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            if (!live) return false;
            Box(out Vector3 c, out Vector3 e);
            Vector3 o = ray.origin;
            if (Math.Abs(o.x - c.x) > e.x || Math.Abs(o.y - c.y) > e.y || c.z + e.z < o.z) return false;
            float d = Math.Max(0, c.z - e.z - o.z);
            if (d > maxDistance) return false;
            hit = new RaycastHit { distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2; } }

        // World box: position + center, half size, both scaled by the localScale of the object and its parents.
        internal override void Box(out Vector3 c, out Vector3 e)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position + Vector3.Scale(center, s);
            e = Vector3.Scale(extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }
}
