// Stand-in for UnityEngine.Transform (Unity 4 API): hierarchy and placement; world position = parent's world position + localPosition.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parent-child placement: world position is the parent's world position plus localPosition,
    /// ignoring parent rotation and scale, unlike Unity, which applies both; reparenting keeps
    /// world position and rotation but not world scale, unlike Unity.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { Quaternion p = _parent == null ? Quaternion.identity : _parent.rotation; localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = null;
                if (value != null) Attach(value);
                position = p; rotation = r;
                gameObject.Refresh();
            }
        }
        internal void Attach(Transform p) { _parent = p; p?.children.Add(this); }
        public Transform root { get { return _parent == null ? this : _parent.root; } }

        // "a/b/c" path among the children, inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/')) { t = t.children.Find(c => c.name == n); if (t == null) return null; }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
