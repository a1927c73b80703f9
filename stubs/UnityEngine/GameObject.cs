// Stand-in for UnityEngine.GameObject (Unity 4 API): components, active flags (Unity 4 `active`), Find among active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset, keep;   // asset: a prefab template outside the scene; keep: DontDestroyOnLoad root
        internal bool activeSelf = true;
        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when you set a tag that
        /// the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Resources.building;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!asset) Host.scene.Add(this);
        }

        internal bool live { get { return !asset && !destroyed && activeInHierarchy; } }
        internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value) { if (activeSelf != value) { activeSelf = value; Refresh(); } }
        public void SetActiveRecursively(bool state) { SetFlags(state); Refresh(); }
        void SetFlags(bool state) { activeSelf = state; foreach (Transform c in transform.children) c.gameObject.SetFlags(state); }

        // Brings the behaviours of this subtree in line with its active state: Awake/OnEnable or OnDisable and coroutine end.
        internal void Refresh()
        {
            bool on = live;
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour b) b.Sync(on);
            if (!on) Host.StopCoroutines(this);
            foreach (Transform c in transform.children.ToArray()) c.gameObject.Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) b.Sync(live);
            return c;
        }

        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }
        void Collect<T>(List<T> list) where T : Component
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform c in transform.children) c.gameObject.Collect(list);
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        // By name, or by "a/b/c" path ("/a/b": a is a root); only active scene objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in Host.scene.ToArray())
            {
                if (g.name != parts[0] || name.StartsWith("/") && g.transform.parent != null) continue;
                GameObject r = parts.Length > 1 ? g.transform.Find(parts[1])?.gameObject : g;
                if (r != null && r.live) return r;
            }
            return null;
        }
    }
}
