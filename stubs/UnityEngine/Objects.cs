// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. Object, GameObject, Component, Transform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Removes a GameObject (with its children) or a Component at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }

        /// <summary>Keeps the object's root through Application.LoadLevel.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>A copy named "&lt;name&gt;(Clone)", an active root; a prefab from Resources gets its listed scripts (Awake runs).</summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                var copy = go.CloneTree(null);
                copy.name = go.name + "(Clone)";
                copy.ActivateAfterCopy();
                return copy;
            }
            throw new ArgumentException(original == null ? "The Object you want to instantiate is null." : "The stand-in only instantiates GameObjects.");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Type[] prefabScripts; // set on a prefab template (not a live object)
        internal bool keepOnLoad, activeSelfValue = true;
        string tagValue;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        /// <summary>A new active root object.</summary>
        public GameObject(string name) : this(name, null, true) { }
        public GameObject(string name, params Type[] components) : this(name, null, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        // live: a scene object (found by name; a root when parent is null); else a prefab template.
        internal GameObject(string name, Transform parent, bool live)
        {
            transform = new Transform { go = this };
            components.Add(transform);
            this.live = live;
            this.name = name;
            if (!live) return;
            if (parent == null) Engine.roots.Add(this);
            else { transform.parentT = parent; parent.children.Add(transform); }
        }
        internal readonly bool live;
        string nameValue;
        public override string name
        {
            get => nameValue;
            set { if (live && !destroyed) Engine.Unindex(this); nameValue = value; if (live && !destroyed) Engine.Index(this); }
        }

        public GameObject gameObject => this;
        /// <summary>"Untagged" unless set; an object named "Main Camera" is tagged "MainCamera".</summary>
        public string tag
        {
            get => tagValue ?? (name == "Main Camera" ? "MainCamera" : "Untagged");
            set => tagValue = value;
        }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            var before = Engine.ActiveStates(this);
            activeSelfValue = value;
            Engine.ApplyActivation(before);
        }

        /// <summary>Finds the active object of that name (or "a/b/c" path). Inactive: null. No object of that name at all:
        /// a blank placeholder root is made (missing path pieces too), except for "(Clone)" names.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            var named = Engine.Named(parts[0]);
            GameObject first = named.Find(g => g.activeInHierarchy);
            if (first == null)
            {
                if (named.Count > 0 || name.Contains("(Clone)")) return null;
                first = new GameObject(parts[0]);
            }
            Transform t = first.transform;
            for (int i = 1; i < parts.Length; i++) t = t.FindChild(parts[i]);
            return t.go.activeInHierarchy ? t.go : null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>An engine component is added blank when missing; a script (MonoBehaviour) only when attached, else null.</summary>
        public Component GetComponent(Type type)
        {
            CheckAlive();
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return IsEngineType(type) ? AddComponent(BlankType(type)) : null;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var g in Engine.Subtree(this))
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t && !c.destroyed) return t;
            return IsEngineType(typeof(T)) ? (T)(object)AddComponent(BlankType(typeof(T))) : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (var g in Engine.Subtree(this))
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Attaches the component; a script on an active object gets Awake (and OnEnable) now.</summary>
        public Component AddComponent(Type type)
        {
            CheckAlive();
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, false, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, true, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, true, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, false, null, options);

        void CheckAlive()
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Component).Assembly && typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t);
        static Type BlankType(Type t) => t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t;

        // Copies this object and its children (engine components blank, scripts with their public fields), inactive until placed.
        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(name, parent, true);
            copy.tagValue = tagValue;
            copy.activeSelfValue = parent != null && activeSelfValue; // a copied root wakes once its whole tree exists
            copy.activeAfterCopy = parent == null && activeSelfValue;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var type in prefabScripts ?? Array.Empty<Type>()) copy.AddComponent(type);
            foreach (var c in components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = copy.AddComponent(c.GetType());
                if (c is MonoBehaviour)
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        if (f.DeclaringType.Assembly != typeof(Component).Assembly) f.SetValue(n, f.GetValue(c));
            }
            foreach (var child in transform.children) child.go.CloneTree(copy.transform);
            return copy;
        }
        bool activeAfterCopy;
        internal void ActivateAfterCopy() { if (activeAfterCopy) { activeAfterCopy = false; SetActive(true); } }
    }

    /// <summary>Thrown, as in Unity, when a script reaches for the components of a destroyed GameObject.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    /// <summary>Position = parent's position + localPosition (parent rotation and scale are not applied to positions);
    /// rotation = parent's rotation * localRotation.</summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentT) return;
            for (var p = newParent; p != null; p = p.parentT) if (p == this) throw new InvalidOperationException("Cannot parent a transform under itself.");
            Vector3 pos = position; Quaternion rot = rotation;
            var before = Engine.ActiveStates(go);
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = newParent;
            if (parentT != null) parentT.children.Add(this); else Engine.roots.Add(go);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.ApplyActivation(before);
        }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        /// <summary>The direct child of that name (or "x/y" path); a blank child of that name is made where missing.</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { found = c; break; }
                t = found ?? Engine.NewChild(t, part);
            }
            return t;
        }

        /// <summary>The child at index i; blank children are made up to i where missing.</summary>
        public Transform GetChild(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            while (children.Count <= index) Engine.NewChild(this, "New Game Object");
            return children[index];
        }
    }
}
