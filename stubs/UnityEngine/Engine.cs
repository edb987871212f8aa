// Stand-in for the game engine, not the engine itself: the frame loop, messages, coroutines,
// copies and the host's part (Engine, Inspector, Resources) that the editor and scene files do in
// the real engine. See README.md.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> starts = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        internal static int frame;

        /// <summary>
        /// Runs one frame: a pending scene load, pending Starts, coroutines, timed destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            SceneManager.Update();
            foreach (Component c in starts.ToList())
            {
                starts.Remove(c);
                if (c != null && !c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.Ready) coroutine.Advance();
            }
            coroutines.RemoveAll(c => c.stopped || c.owner == null);
            foreach (var entry in destroys.ToList())
            {
                if (Reached(entry.time))
                {
                    destroys.Remove(entry);
                    Destroy(entry.target);
                }
            }
        }

        /// <summary>
        /// A click, sent to every pointer-down handler of the object as the event system does.
        /// </summary>
        public static void Click(GameObject target)
        {
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
        }

        /// <summary>
        /// Begins a drag of the object and moves the pointer to the point; Drop lets it go.
        /// </summary>
        public static PointerEventData DragTo(GameObject dragged, Vector3 to)
        {
            PointerEventData data = new PointerEventData { pointerDrag = dragged };
            foreach (IBeginDragHandler handler in dragged.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
            Input.mousePosition = to;
            foreach (IDragHandler handler in dragged.GetComponents<IDragHandler>()) handler.OnDrag(data);
            return data;
        }

        /// <summary>
        /// Lets the drag go, over dropOn where it is given.
        /// </summary>
        public static void Drop(PointerEventData data, GameObject dropOn)
        {
            foreach (IDropHandler handler in dropOn?.GetComponents<IDropHandler>() ?? new IDropHandler[0]) handler.OnDrop(data);
            foreach (IEndDragHandler handler in data.pointerDrag.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        }

        /// <summary>
        /// Forgets every object, scene, asset, pref and the time, without calling OnDestroy.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            starts.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.Reset();
            Time.time = Time.deltaTime = 0;
            frame = 0;
            Input.mousePosition = Vector3.zero;
        }

        // Time sums float steps, so a due time is reached within a small tolerance.
        internal static bool Reached(float time)
        {
            return Time.time >= time - 1e-4f;
        }

        // The object itself, or the object a component is on.
        internal static GameObject ObjectOf(Object obj)
        {
            return obj as GameObject ?? (obj as Component)?.gameObject;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => g.Root.sceneName != null).ToList();
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo method = c.GetType().GetMethod(message, AllInstance, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Enable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            Send(c, "OnEnable");
            if (!c.started) starts.Add(c);
        }

        internal static void Disable(Component c)
        {
            Send(c, "OnDisable");
            coroutines.ForEach(co => co.stopped |= co.owner == c);
        }

        /// <summary>
        /// Attaches a component of the type and, recursively, each required type the object lacks.
        /// </summary>
        internal static Component Attach(GameObject go, Type type, List<Component> added = null)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            if (c is Transform t && go.components.Count > 0)
            {
                t.Replace(go.transform);
                go.components[0] = t;
            }
            else
            {
                go.components.Add(c);
            }
            foreach (FieldInfo f in SerializedFields(type).Where(f => f.GetValue(c) == null))
            {
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            if (added == null) return c;
            added.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!r.m_Type0.IsAbstract && !go.components.Any(r.m_Type0.IsInstanceOfType)) Attach(go, r.m_Type0, added);
            }
            return c;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
                }
            }
        }

        /// <summary>
        /// Copies the object's tree with its components' serialized fields; references into the tree
        /// point into the copy.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            if (original == null) throw new ArgumentException("The object to instantiate is null.");
            GameObject source = ObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = Tree(source).ToList();
            foreach (GameObject g in sources)
            {
                GameObject copy = new GameObject(g.name) { tag = g.tag, active = g.active && g != source };
                map[g] = copy;
                if (g != source) copy.transform.SetParent(((GameObject)map[g.transform.parent.gameObject]).transform);
                foreach (Component c in g.components.Skip(1)) map[c] = Attach(copy, c.GetType());
                map[g.transform] = copy.transform;
                if (g.transform is RectTransform) map[g.transform] = Attach(copy, typeof(RectTransform));
            }
            foreach (Component c in sources.SelectMany(g => g.components))
            {
                foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(map[c], Remap(f.GetValue(c), map));
            }
            GameObject root = (GameObject)map[source];
            root.transform.SetParent(parent);
            if (parent == null) root.transform.position = position ?? source.transform.position;
            root.SetActive(source.active);
            return (T)map[original];
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is IList list && !value.GetType().IsArray)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Remap(item, map));
                return result;
            }
            return value;
        }

        internal static void Destroy(GameObject go)
        {
            if (go == null) return;
            List<GameObject> tree = Tree(go).ToList();
            foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToList())
            {
                g.components.ForEach(Disable);
            }
            foreach (Component c in tree.SelectMany(g => g.components).Where(c => c.awoken))
            {
                Send(c, "OnDestroy");
            }
            go.transform.SetParent(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
        }
    }

    /// <summary>
    /// Sets a serialized field as a scene file does.
    /// </summary>
    public static class Inspector
    {
        public static void Set(Object target, string field, object value)
        {
            FieldInfo f = Engine.SerializedFields(target.GetType()).FirstOrDefault(s => s.Name == field);
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        private int frame;
        private float resumeAt;

        // Resumes in a later frame than the last step, once what it waits for is done.
        internal bool Ready
        {
            get
            {
                if (stopped || owner == null || frame >= Engine.frame) return false;
                AsyncOperation operation = routine.Current as AsyncOperation;
                // A yielded Coroutine only waits one frame here, while Unity waits until that
                // coroutine ends.
                return Engine.Reached(resumeAt) && (operation == null || operation.isDone);
            }
        }

        internal void Advance()
        {
            frame = Engine.frame;
            try
            {
                stopped = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                stopped = true;
            }
            WaitForSeconds wait = stopped ? null : routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Unity's AsyncOperation exposes isDone and progress as read-only values set by the
        /// engine. Here they are plain fields that the scene manager writes.
        /// </summary>
        public bool allowSceneActivation = true;
        public float progress;
        public bool isDone;
        internal string sceneName;
        internal LoadSceneMode mode;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Unity's Resources loads assets from Resources folders in the project and has no Add.
        /// Here an asset exists only once the program registers it under a path.
        /// </summary>
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Registers a prefab, which then belongs to no scene.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            GameObject go = Engine.ObjectOf(asset);
            if (go != null) go.sceneName = null;
            assets[path] = asset;
        }

        public static Object Load(string path, Type systemType)
        {
            assets.TryGetValue(path, out Object asset);
            GameObject go = Engine.ObjectOf(asset);
            if (go != null && typeof(Component).IsAssignableFrom(systemType)) return go.components.FirstOrDefault(systemType.IsInstanceOfType);
            return systemType.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Matches every registered path that starts with the given string, so "Effects/Pick"
            // also matches "Effects/Pickup". Unity loads the assets in the folder at that path.
            return assets.Keys.Where(k => k.StartsWith(path)).Select(k => Load(k, typeof(T))).OfType<T>().ToArray();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in memory only and are lost when the process ends, while Unity's PlayerPrefs
        /// are saved to disk.
        /// </summary>
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Input
    {
        /// <summary>
        /// A writable field that Engine.DragTo sets. In Unity, Input.mousePosition is read-only and
        /// comes from the device.
        /// </summary>
        public static Vector3 mousePosition;
    }
}
