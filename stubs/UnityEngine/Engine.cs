// Stand-in for the Unity engine (UnityEngine): the player loop behind the host API. Lifecycle
// messages, coroutines, deferred destruction, 2D trigger contacts and scene loads, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene as the objects list and runs it one Frame at a time. Frame advances time and
    /// input, reports 2D trigger enters and exits, resumes coroutines waiting on a fixed step,
    /// sends Start and Update, and resumes the other coroutines. EndFrame then carries out queued
    /// destructions and scene loads. A new behaviour in the scene wakes at once, except during a
    /// load, when it waits in pendingAwake until EndLoad. Each coroutine is a stack of enumerators,
    /// so a yielded IEnumerator runs nested. Instantiate clones the tree, maps each original to its
    /// copy, then copies serialized fields through that map so that references inside the tree
    /// point at the copies.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneName = "Main";
        internal static bool loading;
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Func<bool> ready;
            public bool fixedStep, dead;
        }

        // ---- serialization ----

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    // A public field marked [NonSerialized] still passes this test, unlike Unity,
                    // which neither saves nor copies it.
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
               && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
               && t.GetConstructor(Type.EmptyTypes) != null;

        private static object NewValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth < 8 && IsSerializableClass(t))
            {
                var value = Activator.CreateInstance(t);
                InitSerialized(value, depth + 1);
                return value;
            }
            return null;
        }

        internal static void InitSerialized(object target, int depth = 0)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) == null)
                {
                    f.SetValue(target, NewValue(f.FieldType, depth));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case IList list when value.GetType().IsArray || value.GetType().IsGenericType:
                    var items = list.Cast<object>().Select(i => CopyValue(i, map)).ToList();
                    if (value is Array array)
                    {
                        var copy = Array.CreateInstance(array.GetType().GetElementType(), items.Count);
                        for (int i = 0; i < items.Count; i++) copy.SetValue(items[i], i);
                        return copy;
                    }
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    items.ForEach(i => newList.Add(i));
                    return newList;
                case object o when IsSerializableClass(o.GetType()):
                    var clone = Activator.CreateInstance(o.GetType());
                    CopySerialized(o, clone, map);
                    return clone;
                default:
                    // A value of a type Unity does not serialize, such as a Dictionary, is shared
                    // by reference between original and clone here. Unity instead leaves the
                    // clone's field as its constructor made it.
                    return value;
            }
        }

        private static void CopySerialized(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        // ---- lifecycle ----

        internal static IEnumerable<GameObject> Tree(GameObject root)
            => new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
            => go.components.OfType<MonoBehaviour>().Where(Object.Alive).ToList();

        internal static IEnumerable<T> Find<T>()
            => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(Object.Alive).OfType<T>()).ToList();

        // Prefab assets are out of the scene: their behaviours never wake.
        private static bool InScene(MonoBehaviour b) => b.gameObject.activeInHierarchy && !b.gameObject.prefab;

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (loading) pendingAwake.Add(behaviour);
                else if (InScene(behaviour)) Awaken(behaviour);
            }
        }

        internal static void ToPrefab(GameObject root)
        {
            foreach (var go in Tree(root))
            {
                go.prefab = true;
                objects.Remove(go);
            }
        }

        private static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && Object.Alive(b) && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void EndLoad()
        {
            loading = false;
            var pending = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var b in pending.Where(b => Object.Alive(b) && !b.awoken && InScene(b)))
            {
                Awaken(b);
            }
        }

        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (root.prefab) return;
            foreach (var go in Tree(root).Where(g => g.activeInHierarchy == nowActive).ToList())
            {
                foreach (var b in Behaviours(go))
                {
                    if (nowActive && !b.awoken)
                    {
                        if (!loading) Awaken(b);
                    }
                    else
                    {
                        SetEnabledState(b, nowActive && b.enabled);
                    }
                    if (!nowActive) StopCoroutines(b);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour b && b.awoken && b.gameObject.activeInHierarchy)
            {
                SetEnabledState(b, b.enabled);
            }
        }

        private static void SetEnabledState(MonoBehaviour b, bool on)
        {
            if (b.awoken && b.enableCalled != on)
            {
                b.enableCalled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        // ---- messages ----

        private static MethodInfo Method(Type type, string name, int argc)
        {
            if (!methods.TryGetValue((type, name, argc), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                }
                methods[(type, name, argc)] = method;
            }
            return method;
        }

        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var method = Method(b.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                if (method.Invoke(b, args) is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e) => Debug.LogError("Exception: " + e);

        // ---- destruction and instantiation ----

        internal static void Destroy(Object obj)
        {
            if (Object.Alive(obj) && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            var gos = obj is GameObject root ? Tree(root).ToList() : new List<GameObject>();
            var parts = obj is Component c ? new List<Component> { c } : gos.SelectMany(g => g.components).ToList();
            foreach (var b in parts.OfType<MonoBehaviour>().Where(Object.Alive))
            {
                StopCoroutines(b);
                if (b.gameObject.activeInHierarchy) SetEnabledState(b, false);
                if (b.awoken) Send(b, "OnDestroy");
            }
            parts.ForEach(p => p.destroyed = true);
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (var go in gos)
            {
                go.destroyed = true;
                objects.Remove(go);
            }
            ((GameObject)obj).transform.parent?.children.Remove(((GameObject)obj).transform);
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject
                         ?? throw new NotSupportedException("Instantiate takes a game object or a component");
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, null, map);
            foreach (var pair in map.ToList())
            {
                CopySerialized(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The clone's root is always activated here, unlike Unity, where a clone keeps the
            // original's active state.
            copy.SetActive(true);
            foreach (var b in Tree(copy).Where(g => g.activeInHierarchy).SelectMany(Behaviours).Where(b => !b.awoken))
            {
                Added(b);
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(source.activeSelf);
            copy.tag = source.tag;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // ---- coroutines ----

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == owner || ReferenceEquals(r.owner, owner)).ToList())
            {
                r.dead = true;
                routines.Remove(r);
            }
        }

        private static void Step(Routine r)
        {
            r.fixedStep = false;
            while (!r.dead)
            {
                var top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    // As in Unity, a coroutine that throws is logged and ends, with its callers.
                    LogException(e);
                    r.dead = true;
                    routines.Remove(r);
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        r.dead = true;
                        routines.Remove(r);
                        return;
                    }
                    continue;
                }
                int frame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        float until = Time.time + wait.seconds;
                        r.ready = () => Time.time >= until;
                        break;
                    case WaitForSecondsRealtime wait:
                        float realUntil = Time.unscaledTime + wait.waitTime;
                        r.ready = () => Time.unscaledTime >= realUntil;
                        break;
                    case WaitForFixedUpdate _:
                        r.fixedStep = true;
                        r.ready = () => Time.frameCount > frame;
                        break;
                    case AsyncOperation op:
                        r.ready = () => op.isDone;
                        break;
                    default:
                        r.ready = () => Time.frameCount > frame;
                        break;
                }
                return;
            }
        }

        private static void Resume(bool fixedStep)
        {
            foreach (var r in routines.ToList())
            {
                if (!r.dead && r.fixedStep == fixedStep && r.ready())
                {
                    Step(r);
                }
            }
        }

        // ---- physics 2D ----

        private static void Triggers()
        {
            var colliders = Find<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Contact is a circle test between transform positions using each collider's
                    // Radius, and neither side needs a Rigidbody2D. In Unity a trigger message
                    // needs a Rigidbody2D on at least one side and tests the real shapes.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.Radius + b.Radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Except(contacts).ToList())
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in contacts.Except(now).Where(p => p.Item1 && p.Item2).ToList())
            {
                a.gameObject.SendMessage("OnTriggerExit2D", b);
                b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // ---- the frame ----

        private static List<MonoBehaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(Behaviours).ToList();

        /// <summary>
        /// Each frame makes one physics step and sends no FixedUpdate or LateUpdate, whatever the
        /// step. Unity runs FixedUpdate zero or more times per frame from its fixed timestep and
        /// sends LateUpdate after Update.
        /// </summary>
        internal static void Frame(float step)
        {
            Time.Advance(step);
            Input.BeginFrame();
            Triggers();
            Resume(true);
            foreach (var b in Live().Where(b => b.awoken && !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Live().Where(b => b.started && b.isActiveAndEnabled))
            {
                Send(b, "Update");
            }
            Resume(false);
            EndFrame();
            Input.EndFrame();
        }

        private static void EndFrame()
        {
            while (toDestroy.Count > 0)
            {
                var obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            foreach (var (name, mode, op) in loads.ToList())
            {
                loads.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    objects.Where(g => g.transform.parent == null).ToList().ForEach(DestroyNow);
                    sceneName = name;
                }
                loading = true;
                SceneManager.Loaded(new Scene(name), mode);
                EndLoad();
                if (op != null) op.isDone = true;
            }
        }

        internal static void Reset(string scene)
        {
            objects.Where(g => g.transform.parent == null).ToList().ForEach(DestroyNow);
            objects.Clear();
            routines.Clear();
            toDestroy.Clear();
            contacts.Clear();
            pendingAwake.Clear();
            loads.Clear();
            loading = false;
            sceneName = scene;
            Time.Reset();
            Input.EndFrame();
        }
    }
}
