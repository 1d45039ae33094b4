// Stand-in for the Unity engine: GameObject, Component, Behaviour and the activation part of the life cycle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true, keep, isAsset;
        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => !isAsset && !destroyed && activeSelfRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, false) { ActivateTree(); }
        internal GameObject(string name, bool asset)
        {
            this.name = name; isAsset = asset;
            transform = new Transform();
            Attach(transform, false);
            if (!asset) all.Add(this);
        }

        internal void Attach(Component c, bool runLifeCycle)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) MonoBehaviour.live.Add(mb);
            if (runLifeCycle && activeInHierarchy) c.OnActivate();
        }

        // Awake/OnEnable for the components of every object under this one that is now active.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) if (!c.destroyed && activeInHierarchy) c.OnActivate();
            foreach (var ch in transform.children.ToArray()) ch.gameObject.ActivateTree();
        }
        internal void DeactivateTree()
        {
            if (!activeSelfRaw) return;
            foreach (var c in components.ToArray()) c.OnDeactivate();
            foreach (var ch in transform.children.ToArray()) ch.gameObject.DeactivateTree();
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool was = activeInHierarchy;
            if (was) DeactivateTree();
            activeSelfRaw = value;
            if (!was) ActivateTree();
        }

        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent attribute is added here; Unity also
            // adds the second and third types the attribute names.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c, true);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in transform.children.ToArray())
                foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in all.ToArray())
                    if (go.activeInHierarchy && go.transform.parent == null && go.name == parts[0])
                    {
                        var t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= mb.Message(method, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) DeactivateTree();
            activeSelfRaw = false;
            foreach (var ch in transform.children.ToArray()) ch.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow(true);
            transform.SetParentRaw(null, false);
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, options);

        internal virtual void OnActivate() { awoken = true; }
        internal virtual void OnDeactivate() { }
        internal void DestroyNow(bool withObject = false)
        {
            if (destroyed) return;
            if (this is Transform && !withObject) { Debug.LogError("Can't destroy Transform component."); return; }
            if (!withObject && gameObject.activeInHierarchy) OnDeactivate();
            if (this is MonoBehaviour mb) mb.Destroyed();
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        public bool enabled
        {
            get => enabledRaw;
            set
            {
                if (enabledRaw == value) return;
                bool live = gameObject != null && gameObject.activeInHierarchy && awoken;
                if (live && !value) Disabled();
                enabledRaw = value;
                if (live && value) Enabled();
            }
        }
        internal virtual void Enabled() { }
        internal virtual void Disabled() { }
    }
}
