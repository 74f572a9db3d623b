// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour).
// Plain and deterministic: only what the game's scripts call, plus what the host needs to drive frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component c)
            {
                GameObject copy = Instantiate(c.gameObject);
                return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
            }
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        /// <summary>As in Unity, the object goes at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o) Engine.doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            // Destroying a Transform here destroys its whole GameObject tree, whereas Unity
            // refuses to destroy a Transform component and logs an error.
            if (o is GameObject go) go.DestroyTree();
            else if (o is Transform t) t.gameObject.DestroyTree();
            else if (o is Component comp) { comp.destroyed = true; comp.gameObject.components.Remove(comp); }
        }

        public static void DestroyObject(Object o) => Destroy(o);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("GameObject") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable and reactivating no OnEnable here, unlike Unity;
            // only a pending Awake runs.
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        internal void SetActiveQuiet(bool value) => active = value;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            // Only Awake is called; Unity also calls OnEnable right after Awake when the component
            // is enabled, which this stub never does.
            Engine.AwakeOne(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            // A method found on no script is silently skipped here, while Unity's default
            // SendMessage logs an error when nothing receives it.
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                Engine.Call(b, methodName, value);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Any string is accepted as a tag here and unknown ones simply match nothing, whereas
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.inScene && o.activeInHierarchy && o.tag == tag).ToArray();

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(co)) Engine.coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(co => co.owner == this);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 world = parentT == null ? localPosition : position;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void SetParent(Transform p) => parent = p;
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        Vector3 parentScale => parentT == null ? new Vector3(1, 1, 1) : Vector3.Scale(parentT.parentScale, parentT.localScale);

        // A child moves (and mirrors) with its parent; rotation does not turn positions.
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(localPosition, parentScale);
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = value - parentT.position, s = parentScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : Quaternion.Euler(0, 0, parentT.rotation.angle + localRotation.angle);
            set => localRotation = Quaternion.Euler(0, 0, value.angle - (parentT == null ? 0 : parentT.rotation.angle));
        }

        public Vector3 right
        {
            get
            {
                float a = rotation.angle * Mathf.Deg2Rad;
                return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
            }
            set => rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(value.y, value.x) * Mathf.Rad2Deg));
        }
    }
}
