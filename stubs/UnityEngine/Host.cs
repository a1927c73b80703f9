// Host side of the engine stand-in (used by example/ and tests/ only): the player loop on simulated time, input, levels, world reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static List<string> errors = new List<string>();
        public static bool quit;
        public static bool ConsoleRender;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Coroutine> running = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static int frame, ticks, loadedLevel = -1, pendingLevel = -1, loadFrame;
        internal static AsyncOperation pendingOp;
        static bool pressBegan, pressEnded;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void RegisterLevel(int index, Action build) { levels[index] = build; }
        // Builds the objects of a scene file (the prefab JSON shape; the top object's children become the scene's roots).
        public static void BuildScene(string file) { Resources.Scene(file); }
        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        public static void Reset()
        {
            foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null) Kill(g);
            scene.Clear(); starting.Clear(); running.Clear(); destroys.Clear(); errors.Clear();
            PlayerPrefs.prefs.Clear();
            Input.held = Input.down = Input.up = pressBegan = pressEnded = false;
            quit = false; frame = ticks = 0; loadedLevel = pendingLevel = -1; pendingOp = null;
        }

        public static void Frame()
        {
            frame++;
            Input.down = pressBegan; Input.up = pressEnded; pressBegan = pressEnded = false;
            foreach (MonoBehaviour b in starting.ToArray())
            {
                if (b.destroyed) starting.Remove(b);
                else if (b.on) { starting.Remove(b); b.started = true; Send(b, "Start"); }
            }
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.frame != frame && c.Ready()) Step(c);
            running.RemoveAll(c => c.done);
            ticks++;
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { destroys.Remove(d); Kill(d.Key); }
            if (pendingLevel >= 0 && frame >= loadFrame) LoadNow();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.deltaTime - 1e-3f)); }
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float end = Time.time + maxSeconds; Time.time < end; Frame()) if (condition()) return true;
            return condition();
        }

        public static void MouseDown(Vector3 screenPoint) { Input.mousePosition = screenPoint; Input.held = pressBegan = true; }
        public static void MouseUp() { Input.held = false; pressEnded = true; }
        public static void Press(Vector3 screenPoint) { MouseDown(screenPoint); Frame(); MouseUp(); Frame(); }

        // One key a line: "key<TAB>i|f|s<TAB>value" (strings escaped so they stay on one line).
        public static void SavePrefs(string file)
        {
            var lines = new List<string>();
            foreach (var p in PlayerPrefs.prefs)
                lines.Add(p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));
            File.WriteAllLines(file, lines);
        }
        public static void LoadPrefs(string file)
        {
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('\t');
                if (f.Length < 3) continue;
                string v = Uri.UnescapeDataString(f[2]);
                PlayerPrefs.prefs[f[0]] = f[1] == "i" ? int.Parse(v) : f[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
            }
        }

        internal static void LoadNow()
        {
            int index = pendingLevel; AsyncOperation op = pendingOp;
            pendingLevel = -1; pendingOp = null;
            foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null && !g.keep) Kill(g);
            loadedLevel = index;
            if (levels.TryGetValue(index, out Action build)) Guard(build);
            if (op != null) op.isDone = true;
            foreach (GameObject g in scene.ToArray())
                foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && b.on) Send(b, "OnLevelWasLoaded", index);
        }

        // Calls a lifecycle message if the behaviour declares it (any visibility); a returned IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + ":" + message + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            object r = null;
            Guard(() => r = m.Invoke(b, args));
            if (r is IEnumerator e) Start(b, e);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                errors.Add(ex.ToString());
                Console.Error.WriteLine(ex);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner || owner.gameObject == null || !owner.gameObject.live)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.gameObject?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = e };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; if (c.waiter != null && !c.waiter.done) Step(c.waiter); return; }
            object w = c.routine.Current;
            c.wait = w;
            if (w is WaitForSeconds s) c.until = Time.time + s.seconds;
            if (w is Coroutine n && !n.done) n.waiter = c;
        }

        // Ends the coroutines of a behaviour, or of every behaviour of a GameObject.
        internal static void StopCoroutines(Object owner)
        {
            foreach (Coroutine c in running) if (c.owner == (object)owner || c.owner.gameObject == (object)owner) c.done = true;
        }

        // Destroys now: OnDisable, OnDestroy (if awoken), coroutines end; a GameObject takes its children with it.
        internal static void Kill(Object o)
        {
            // Destroying an asset does nothing here, with no message; Unity also refuses to
            // destroy an asset through Destroy, but logs an error.
            if (!o || o is GameObject g && g.asset) return;
            if (o is Component c)
            {
                // Destroying a Transform is ignored silently in this stub; Unity also keeps the
                // Transform, but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour b) { b.enabled = false; if (b.awoken) Send(b, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                StopCoroutines(c);
                return;
            }
            g = (GameObject)o;
            if (g.activeSelf) { g.activeSelf = false; g.Refresh(); }
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (Component k in g.components.ToArray()) if (k is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (Component k in g.components) k.destroyed = true;
            g.destroyed = true;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            scene.Remove(g);
        }
    }
}
