// Stand-in for the Unity engine: the host API that plays the editor's and the player's part for the
// start and the tests. Not a Unity member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(Vector3 center, float radius)> gizmos = new List<(Vector3, float)>();

        // Everything Debug wrote, exceptions thrown by scripts included ("Exception: ...").
        public static readonly List<string> Log = new List<string>();

        // Also print the log as it is written.
        public static bool Echo { get; set; }

        public static string PersistentDataPath
        {
            get => Application.persistentDataPath;
            set => Application.persistentDataFolder = value;
        }

        internal static void Write(object message)
        {
            var text = message?.ToString() ?? "Null";
            Log.Add(text);
            if (Echo) Console.WriteLine(text);
        }

        // An empty scene of that name at time zero.
        public static void Reset(string sceneName = "Main")
        {
            Engine.Reset(sceneName);
            SceneManager.Reset();
            Random.InitState(0);
            Log.Clear();
            gizmos.Clear();
        }

        // Builds objects as a scene load does: Awake and OnEnable run once everything is built and set.
        public static void Load(Action build)
        {
            Engine.loading = true;
            try
            {
                build();
            }
            finally
            {
                Engine.EndLoad();
            }
        }

        // Turns a built object and its children into a prefab asset: out of the scene, never awake,
        // copied into the scene by Instantiate. Build it inactive so that nothing wakes before.
        public static GameObject Prefab(GameObject root)
        {
            Engine.ToPrefab(root);
            root.SetActive(true);
            return root;
        }

        public static void Frame(float step = 1 / 60f) => Engine.Frame(step);

        public static void Run(float seconds, float step = 1 / 60f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame(step);
        }

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        public static void Release(KeyCode key) => Input.released.Add(key);

        // Sets a serialized field (or property) by name, as the scene file would.
        public static T Set<T>(T target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = t.GetField(field, all) ?? t.GetField($"<{field}>k__BackingField", all);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value) || !(value is IEnumerable items) || value is string) return value;
            var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (var item in items) list.Add(item);
            if (!type.IsArray) return list;
            var array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        // What the editor's scene view draws: the gizmos of every active behaviour.
        public static List<(Vector3 center, float radius)> DrawGizmos()
        {
            gizmos.Clear();
            foreach (var b in Engine.Find<MonoBehaviour>()) Engine.Send(b, "OnDrawGizmos");
            return gizmos.ToList();
        }
    }
}
