// Stand-in for the Unity engine, the host that runs these scripts and can't be had here. It holds
// what the scripts and the start call: game objects with components, the frame loop (Awake,
// OnEnable, Start, Update, coroutines, Destroy with OnDestroy and scene loads at the end of a
// frame) and Instantiate. One lock guards its lists. Like Unity, it refuses GetComponent,
// FindObjectOfType and StartCoroutine from a thread other than the one that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Object has no equality override here, so a destroyed object still compares unequal to null;
    /// in Unity, == null becomes true once the object is destroyed.
    /// </summary>
    public class Object
    {
        /// <summary>Clones the object with its children; fields that pointed into the original point into the clone.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            lock (Engine.Lock)
            {
                var map = new Dictionary<object, object>();
                GameObject clone = Engine.Clone(original, null, map);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component component)
                    {
                        Engine.CopyFields(component, (Component)pair.Value, map);
                    }
                }
                Engine.Activate(clone);
                return clone;
            }
        }

        public static void Destroy(GameObject obj)
        {
            lock (Engine.Lock) Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            Engine.OnFrameThread(nameof(FindObjectOfType));
            lock (Engine.Lock)
                return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; private set; }
        internal bool activeSelf { get; set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Add(typeof(Transform));
            lock (Engine.Lock) Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here, not walked as a path through the
            // hierarchy as Unity's Find does.
            lock (Engine.Lock) return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        /// <summary>
        /// Adding a script here runs no Awake or OnEnable; they come only through Activate, and
        /// Start at the next Step. Unity's AddComponent on an active object calls Awake and
        /// OnEnable at once.
        /// </summary>
        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform replacement)
            {
                components.Remove(transform);
                transform = replacement;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            Engine.OnFrameThread(nameof(GetComponent));
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren(), which by
        /// default returns a component only from an active object.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            lock (Engine.Lock)
            {
                bool was = activeInHierarchy;
                // Turning an object off calls no OnDisable on its scripts here, whereas Unity
                // calls it.
                activeSelf = value;
                if (!was && activeInHierarchy) Engine.Activate(this);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls neither OnEnable nor OnDisable, as Unity's enabled
        /// property does; here it only gates Start and Update in Step.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Changing the parent keeps localPosition, so the world position shifts with the
                // new parent; Unity's parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here: world position is the parent's position plus the
            // rotated local position, while Unity also applies the parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool realtime;
        internal double until;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side: the scene's objects and the frame loop.</summary>
    public static class Engine
    {
        public static readonly object Lock = new object();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frame;
        static Thread frameThread;

        public static IReadOnlyList<GameObject> Objects
        {
            get { lock (Lock) return objects.ToList(); }
        }

        /// <summary>Runs one frame that lasts the given unscaled seconds.</summary>
        public static void Step(float seconds)
        {
            lock (Lock)
            {
                frameThread = Thread.CurrentThread;
                frame++;
                Time.deltaTime = seconds * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.realtime += seconds;
                Input.down = Input.pressed;
                Input.pressed = new HashSet<KeyCode>();
                foreach (MonoBehaviour b in Live().Where(b => !b.started))
                {
                    b.started = true;
                    Call(b, "Start");
                }
                foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, "Update");
                foreach (Coroutine c in coroutines.ToList())
                {
                    if (c.owner != null && !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                    else if (c.frame < frame && (c.realtime ? Time.realtime : Time.time) >= c.until && !Advance(c)) coroutines.Remove(c);
                }
                foreach (GameObject go in doomed) Remove(go);
                doomed.Clear();
                if (SceneManager.pending != null) Load(SceneManager.scenes[SceneManager.pending]);
            }
        }

        internal static void OnFrameThread(string call)
        {
            if (Thread.CurrentThread != frameThread) throw new InvalidOperationException(call + " can only be called from the main thread.");
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().Where(b => b.enabled && b.gameObject.activeInHierarchy);

        static void Load(Action build)
        {
            SceneManager.pending = null;
            CallOnDestroy(objects);
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            coroutines.RemoveAll(c => c.owner != null);
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) Activate(root);
        }

        static void Remove(GameObject go)
        {
            go.transform.parent = null;
            CallOnDestroy(Tree(go));
            foreach (GameObject o in Tree(go))
            {
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        /// <summary>OnDestroy for the scripts that have woken, as their objects go.</summary>
        static void CallOnDestroy(IEnumerable<GameObject> gone)
        {
            foreach (MonoBehaviour b in gone.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList()) Call(b, "OnDestroy");
        }

        static List<GameObject> Tree(GameObject go) =>
            go.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(go).ToList();

        /// <summary>Awake (once) and OnEnable for the scripts of an object that has become active, and its children.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading) return;
            foreach (MonoBehaviour b in Tree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                Call(b, "OnEnable");
            }
        }

        static void Call(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Runs the routine to its first yield now; a null owner keeps it across scene loads.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            OnFrameThread(nameof(StartCoroutine));
            lock (Lock)
            {
                if (owner != null && !owner.gameObject.activeInHierarchy)
                {
                    Debug.LogError("Coroutine couldn't be started because the game object is inactive");
                    return null;
                }
                var c = new Coroutine { owner = owner, routine = routine };
                if (Advance(c)) coroutines.Add(c);
                return c;
            }
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            c.frame = frame;
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            c.until = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds
                : c.routine.Current is WaitForSecondsRealtime real ? Time.realtime + real.seconds : 0;
            return true;
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            map[original] = clone;
            foreach (Component c in original.components)
            {
                map[c] = c is Transform ? clone.transform : clone.Add(c.GetType());
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, clone.transform, map);
            return clone;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and unserialized ones included, and
                    // arrays or lists are shared with the original; Unity's Instantiate copies
                    // only serialized fields and duplicates collections.
                    object value = f.GetValue(from);
                    f.SetValue(to, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                }
            }
        }
    }
}
