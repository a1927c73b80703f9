// Stand-in for UnityEngine.Object (Unity 4 API): name, Unity's null rule (a destroyed object equals null), Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || Dead(a) && Dead(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            Transform t = original is GameObject g ? g.transform : ((Component)original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        // Deep copy of the hierarchy; references to objects inside it are re-pointed to their copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, null, map);
            foreach (var p in map) if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Refresh();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelf = src.activeSelf;
            map[src] = go; map[src.transform] = go.transform;
            Transform t = go.transform, s = src.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            if (parent != null) t.Attach(parent);
            foreach (Component c in src.components)
                if (!(c is Transform)) { Component n = (Component)Activator.CreateInstance(c.GetType()); n.gameObject = go; go.components.Add(n); map[c] = n; }
            foreach (Transform ch in s.children) CloneTree(ch.gameObject, t, map);
            return go;
        }

        // The fields Unity serializes: public ones not [NonSerialized], private ones with [SerializeField].
        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized(src.GetType()))
                if (Copyable(f.FieldType)) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static bool Copyable(Type t)
        {
            // Any value type is copied here, including a user struct without [Serializable]. Unity
            // does not serialize such a struct, so its Instantiate does not carry the struct's
            // value over.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || UserSerializable(t);
        }

        static bool UserSerializable(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly; }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object r) ? r : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Copy(e, map));
                return n;
            }
            if (v != null && UserSerializable(v.GetType()))
            {
                object n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is GameObject g ? g.transform : (obj as Component)?.transform;
            if (t != null) t.root.gameObject.keep = true;
        }
    }
}
