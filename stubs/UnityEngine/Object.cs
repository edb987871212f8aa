// Stand-in for the game engine, not the engine itself: its object model (objects, components,
// the hierarchy, activation) as far as the scripts in src/ use it. See README.md.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, null); }
        /// <summary>
        /// The rotation is ignored: the copy gets only the position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, null, position); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent, null); }
        /// <summary>
        /// Only a GameObject is destroyed, and at once. A component passed here is left in place,
        /// while Unity removes it and destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj as GameObject); }
        public static void Destroy(Object obj, float t) { Engine.destroys.Add((obj as GameObject, Time.time + t)); }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.ObjectOf(target).Root.sceneName = "DontDestroyOnLoad";
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            sceneName = SceneManagement.SceneManager.GetActiveScene().name;
            Engine.Attach(this, typeof(Transform));
            Engine.objects.Add(this);
        }

        internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        // Runs OnEnable or OnDisable (and a first Awake) on each object of the subtree whose state changes.
        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> before = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            List<GameObject> changed = value ? Engine.Tree(this).Where(g => g.activeInHierarchy).ToList() : before;
            foreach (GameObject g in changed)
            {
                foreach (Component c in g.components.ToList())
                {
                    if (value) Engine.Enable(c); else Engine.Disable(c);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            List<Component> added = new List<Component>();
            T result = (T)Engine.Attach(this, typeof(T), added);
            added.ForEach(Engine.Enable);
            return result;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null. Unity throws when the tag is not defined in
            // its tag list.
            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) { routine.stopped = true; }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            // The world position is the parent's position plus the local position. Unity also
            // applies the parents' rotation and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as the engine's parent setter does.
        public Transform parent
        {
            get { return parentTransform; }
            set { Vector3 world = position; SetParent(value); position = world; }
        }

        internal void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        // A RectTransform takes the place of the plain Transform in the hierarchy.
        internal void Replace(Transform old)
        {
            parentTransform = old.parentTransform;
            children = old.children;
            localPosition = old.localPosition;
            children.ForEach(c => c.parentTransform = this);
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
        }

        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Holds one type, while Unity's attribute also takes two or three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
