// Stand-in for the Unity engine: GameObject, with its component list, active flag and the blank placeholders of unwritten scene and prefab content.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private bool selfActive = true;

        /// <summary>Stands for designer content: lookups below it create blank children, GetComponent adds what is missing.</summary>
        internal bool blank;
        /// <summary>A scene root made by Engine.Root: GetComponent adds only engine and NGUI types to it.</summary>
        internal bool sceneRoot;
        /// <summary>A prefab asset (loaded from Resources): not in the scene, its scripts get no messages.</summary>
        internal bool asset;
        /// <summary>Set by DontDestroyOnLoad on a root.</summary>
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public int layer { get; set; }

        public bool activeSelf => selfActive;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy => selfActive && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool before = activeInHierarchy;
            selfActive = value;
            if (before != activeInHierarchy) Engine.ActiveChanged(this, activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return ownTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return blank ? AddBlankComponent(type) : null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Component GetComponentInChildren(Type type)
        {
            Component found = FindInChildren(type);
            return found == null && blank && activeInHierarchy ? AddBlankComponent(type) : found;
        }

        private Component FindInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            foreach (Transform child in ownTransform.children)
            {
                Component found = child.gameObject.FindInChildren(type);
                if (found != null) return found;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            T found = FindInParent<T>();
            return found == null && blank && activeInHierarchy ? (T)(object)AddBlankComponent(typeof(T)) : found;
        }

        /// <summary>The first T on the object or above it, active objects only; adds nothing (the stand-ins' own lookup).</summary>
        internal T FindInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                    if (!c.destroyed && c is T found) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T found) list.Add(found);
            foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(list, includeInactive);
        }

        /// <summary>On a blank object, GetComponent (InChildren, InParent) adds the missing type (on a scene root only engine and NGUI types; never a
        /// game script the game's code attaches itself).</summary>
        private Component AddBlankComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
            if (Engine.IsGameType(type) && (sceneRoot || Blanks.CodeAdded(type))) return null;
            return AddComponent(type);
        }

        /// <summary>Calls the named method on every script of the object (0 or 1 argument); no receiver is no error.</summary>
        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Messages.Call(mb, methodName, value, true);
        }

        /// <summary>By name, active objects only; "a/b/c" walks down from an object a, roots first ("/a/b": a root), creating blank
        /// children below a blank object.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!name.Contains('/'))
                return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            string[] parts = name.TrimStart('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            var starts = Engine.Objects().Where(g => g.name == parts[0] && g.activeInHierarchy && (!fromRoot || g.transform.parent == null));
            foreach (GameObject root in starts.OrderBy(g => g.transform.parent == null ? 0 : 1).ToList())
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
