// Stand-in for Unity's player loop, time and scene loading. The host (example, tests) registers a
// builder per scene name, loads a scene and runs frames; errors thrown by scripts are logged and kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;
        public static int frame;
        public static readonly List<Exception> errors = new List<Exception>();

        public static void Register(string scene, Action builder) => builders[scene] = builder;

        /// <summary>A root object kept outside the scene: never awake, never updated, kept across loads.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        internal static void Load(string scene)
        {
            foreach (GameObject o in objects.Where(o => o.inScene && o.transform.parent == null).ToList()) o.DestroyTree();
            coroutines.Clear();
            doomed.Clear();
            SceneManagement.SceneManager.active = new SceneManagement.Scene(scene);
            building = true;
            try { if (builders.TryGetValue(scene, out Action build)) build(); }
            finally { building = false; }
            foreach (GameObject o in objects.ToList()) if (o.transform.parent == null) AwakeTree(o);
        }

        internal static void RequestLoad(string scene)
        {
            if (inFrame) pendingScene = scene;
            else Load(scene);
        }

        static bool inFrame;

        /// <summary>Runs one frame: Start where due, Update, coroutines, then bodies move.</summary>
        public static void Frame()
        {
            inFrame = true;
            frame++;
            Time.time = frame * Time.deltaTime;
            try
            {
                List<MonoBehaviour> live = Behaviours().ToList();
                foreach (MonoBehaviour b in live.Where(b => !b.started))
                    if (Runs(b)) { b.started = true; Call(b, "Start", null); }
                foreach (MonoBehaviour b in live) if (Runs(b)) Call(b, "Update", null);
                foreach (Coroutine co in coroutines.ToList())
                {
                    if (!coroutines.Contains(co)) continue;
                    if (!Runs(co.owner)) { coroutines.Remove(co); continue; }
                    if (frame < co.resumeFrame) continue;
                    if (!Step(co)) coroutines.Remove(co);
                }
                // Each body moves by its own velocity, not carried by a parent body.
                var moves = objects.Where(o => o.inScene && o.activeInHierarchy && o.GetComponent<Rigidbody2D>() != null)
                    .Select(o => (o, to: o.transform.position + (Vector3)(o.GetComponent<Rigidbody2D>().velocity * Time.deltaTime))).ToList();
                // Bodies move only by their velocity here, with no gravity and no collision
                // response, unlike Unity's 2D physics step.
                foreach (var (o, to) in moves) o.transform.position = to;
            }
            finally { inFrame = false; }
            foreach (Object o in doomed.ToList()) Object.DestroyNow(o);
            doomed.Clear();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Time.deltaTime); i < n; i++) Frame();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>());

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static bool Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); return false; }
            if (!more) return false;
            // Any yield other than WaitForSeconds waits exactly one frame here; Unity instead
            // waits for a yielded nested coroutine or IEnumerator to finish.
            co.resumeFrame = frame + (co.routine.Current is WaitForSeconds w ? Math.Max(1, (int)Math.Ceiling(w.seconds / Time.deltaTime - 1e-3)) : 1);
            return true;
        }

        internal static void AwakeTree(GameObject o)
        {
            if (building || !o.inScene || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToList()) AwakeOne(c);
            foreach (Transform child in o.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void AwakeOne(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !building && c.gameObject.inScene && c.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
        }

        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // Instantiate: the whole hierarchy; scripts get their public fields, engine parts all of theirs;
        // references into the copied hierarchy point at the copies.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveQuiet(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!script || f.IsPublic) f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 0.02 seconds and declared a constant here, whereas Unity's deltaTime is a
        /// property that changes with each frame's real duration.
        /// </summary>
        public const float deltaTime = 0.02f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        /// <summary>
        /// Scene carries only its name here; Unity's Scene also has a path, build index, loaded
        /// state and root objects.
        /// </summary>
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// Outside a frame this stub loads at once, within the call, whereas Unity completes a
        /// LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
