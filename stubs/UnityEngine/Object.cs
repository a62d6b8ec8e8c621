// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_name = "";

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.name : m_name;
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else m_name = value; }
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        // Destroyed at the end of the frame, as Unity does.
        public static void Destroy(Object obj)
        {
            if (obj is not null && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        // Objects live until Reset here; there is no scene switching.
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Engine.Instantiate(original, parent, worldPositionStays);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] bool m_active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            inScene = !Engine.templateMode;
            if (inScene) Engine.objects.Add(this);
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// An undefined tag simply gives false in this stub, unlike Unity, which reports an error
        /// for a tag not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (typeof(RectTransform).IsAssignableFrom(type) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type))
                UseRectTransform();
            if (type == typeof(RectTransform)) return transform;
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        // UI objects carry a RectTransform in place of the Transform, as in Unity.
        internal void UseRectTransform()
        {
            if (transform is RectTransform) return;
            var rect = new RectTransform();
            rect.Attach(this);
            rect.TakeOver(transform);
            transform.destroyed = true;
            components[0] = rect;
            transform = rect;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Hierarchy().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found is not null) return found;
            }
            return default;
        }

        // This object and all below it, parents before children.
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Hierarchy())
                    yield return go;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                return Engine.objects.Where(go => go.transform.parent is null && go.name == parts[0] && go.activeInHierarchy)
                    .Select(go => go.transform.Find(parts[1])).FirstOrDefault(t => t is not null && t.gameObject.activeInHierarchy)?.gameObject;
            }
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException
        /// for a tag not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_gameObject;

        internal void Attach(GameObject go) => m_gameObject = go;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) Engine.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }
}
