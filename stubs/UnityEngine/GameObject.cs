// Stand-in for the Unity engine's UnityEngine.GameObject (core module): a named, taggable,
// activatable holder of components, always carrying a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_DontDestroyOnLoad;
        internal long m_Serial;
        internal bool m_Listed;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            EngineRuntime.AttachComponent(this, new Transform());
            EngineRuntime.RegisterGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                if (t == typeof(Transform)) continue;
                AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Components.Count > 0 ? (Transform)m_Components[0] : null; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag, and null becomes "Untagged"; Unity throws a
            // UnityException when the tag is not defined in the Tag Manager.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                Transform t = transform;
                Transform p = t != null ? t.m_Parent : null;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            EngineRuntime.SetActive(this, value);
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return EngineRuntime.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T && c.IsAlive()) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && c.IsAlive()) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type && c.IsAlive()) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
                if (c is T && c.IsAlive()) result.Add((T)(object)c);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && c.IsAlive()) result.Add(c);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T c in EngineRuntime.ComponentsInChildren<T>(this, includeInactive))
                return c;
            return default(T);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in EngineRuntime.ComponentsInChildren<Component>(this, includeInactive))
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return new List<T>(EngineRuntime.ComponentsInChildren<T>(this, includeInactive)).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                result.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return result.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.IsAlive()) continue;
                if (EngineRuntime.SendMessageTo(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in EngineRuntime.ComponentsInChildren<MonoBehaviour>(this, false))
                if (EngineRuntime.SendMessageTo(mb, methodName, parameter)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in EngineRuntime.SceneObjects())
                {
                    if (go.transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in EngineRuntime.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply matches no object, so this gives null; Unity throws
            // a UnityException for an undefined tag.
            foreach (GameObject go in EngineRuntime.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            // An undefined tag gives an empty array here, where Unity throws a UnityException.
            foreach (GameObject go in EngineRuntime.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) result.Add(go);
            return result.ToArray();
        }
    }
}
