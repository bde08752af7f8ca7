// Stand-in for the Unity engine's GameObject: components, activation, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;
        [NonSerialized] internal bool m_DontDestroyOnLoad;

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            m_InScene = true;
            EngineLoop.s_Roots.Add(m_Transform);
            foreach (var t in components) AddComponent(t);
        }

        // An object outside the scene (prefab, blank reference target, instantiation in progress).
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        internal bool IsLive => m_InScene && !m_Destroyed && activeInHierarchy;

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t) { m_Transform = t; m_Components.Insert(0, t); }
            else m_Components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            var before = Snapshot(m_Transform);
            m_ActiveSelf = value;
            Transition(before);
        }

        internal static List<(GameObject, bool)> Snapshot(Transform root)
        {
            var list = new List<(GameObject, bool)>();
            void Walk(Transform t) { list.Add((t.gameObject, t.gameObject.IsLive)); foreach (var c in t.m_Children) Walk(c); }
            Walk(root);
            return list;
        }

        // Sends Awake/OnEnable or OnDisable to the objects whose live state changed.
        internal static void Transition(List<(GameObject, bool)> before)
        {
            foreach (var (go, was) in before)
            {
                if (go.m_Destroyed || go.IsLive == was) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (was) c.EngineDeactivate();
                    else if (go.IsLive) c.EngineActivate();
                }
            }
        }

        internal void EnterScene()
        {
            var before = Snapshot(m_Transform);
            foreach (var (go, _) in before)
            {
                go.m_InScene = true;
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
            }
            if (m_Transform.m_Parent == null) EngineLoop.s_Roots.Add(m_Transform);
            Transition(before);
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            var all = Snapshot(m_Transform);
            foreach (var (go, live) in all)
                if (live)
                    foreach (var c in go.m_Components.ToArray()) c.EngineDeactivate();
            foreach (var (go, _) in all)
                foreach (var c in go.m_Components.ToArray()) c.EngineDestroy();
            foreach (var (go, _) in all) go.m_Destroyed = true;
            m_Transform.Unlink();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                    m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            // DisallowMultipleComponent is not checked here, so a second copy is added, whereas
            // Unity refuses it and returns null.
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (m_InScene && c is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
            if (IsLive) c.EngineActivate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// Private here, whereas Unity's GetComponentsInChildren is public.
        /// </summary>
        T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            void Walk(GameObject go)
            {
                if (!includeInactive && !go.activeInHierarchy) return;
                foreach (var c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) list.Add(t);
                foreach (var ch in go.m_Transform.m_Children) Walk(ch.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/'), rest = null;
            int slash = first.IndexOf('/');
            if (slash >= 0) { rest = first.Substring(slash + 1); first = first.Substring(0, slash); }
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (rest == null) return go;
                var t = go.m_Transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Copies the object tree (outside the scene) and creates blank components of the same types.
        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, m_Transform is RectTransform) { tag = tag, layer = layer, m_ActiveSelf = m_ActiveSelf };
            map[this] = copy;
            map[m_Transform] = copy.m_Transform;
            foreach (var c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in m_Transform.m_Children)
                child.gameObject.CloneTree(map).m_Transform.SetParentRaw(copy.m_Transform);
            return copy;
        }
    }
}
