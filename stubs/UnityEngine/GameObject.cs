// Stand-in for the Unity engine (not rebuilt): GameObject with its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        /// <summary>
        /// Any string is accepted as a tag here, so a misspelt tag passes silently, while Unity
        /// throws when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity logs an error and keeps the old layer when the value
        /// is outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Add(typeof(Transform));
            EngineLoop.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Runs Awake/OnEnable (or OnDisable) on this object and its children after a change of activeInHierarchy.
        internal void Activate(bool on)
        {
            if (on != activeInHierarchy) return;
            foreach (var c in components.ToList())
            {
                if (c is Behaviour b) { if (on) b.Wake(); else if (b.enabled && b.awoken) b.Disabled(); }
                if (!on && c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in transform.children.ToList())
                if (child.gameObject.m_Active) child.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (var a in type.GetCustomAttributes(true).Where(a => a.GetType().Name.StartsWith("RequireComponent")))
                foreach (var f in a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                    if (f.GetValue(a) is Type req && GetComponent(req) == null) AddComponent(req);
            var c = Add(type);
            if (activeInHierarchy && c is Behaviour b) b.Wake();
            return c;
        }
        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            FillSerialized(c, 0);
            if (c is Transform t)
            {
                if (components.Count > 0) { var old = (Transform)components[0]; t.CopyFrom(old); components[0] = t; old.destroyed = true; }
                else components.Add(t);
            }
            else components.Add(c);
            return c;
        }

        // As Unity's serializer does, a serialized string, array, list or field of a serializable class of the game is never null
        static void FillSerialized(object o, int depth)
        {
            for (var t = o.GetType(); t != null && t != typeof(Object) && depth < 8; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    if (!Object.IsSerialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (list || (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !ft.IsGenericType && ft.Assembly != typeof(object).Assembly
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
                    {
                        var v = Activator.CreateInstance(ft, true);
                        f.SetValue(o, v);
                        if (!list) FillSerialized(v, depth + 1);
                    }
                }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => c && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => c && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (var child in transform.children.ToList())
                foreach (var c in child.gameObject.InChildren(type, includeInactive)) yield return c;
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var root = EngineLoop.objects.FirstOrDefault(g => g && g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                var t = root?.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return EngineLoop.objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.objects.Where(g => g && g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Send(GetComponentsInChildren<Transform>().Select(t => t.gameObject), methodName, value, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Send(GetComponentsInParent<Transform>().Select(t => t.gameObject), methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        static void Send(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets.ToList())
                if (go && go.activeInHierarchy)
                    foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                        if (c) received |= Messages.Call(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy) foreach (var c in components.OfType<Behaviour>().ToList()) if (c.enabled && c.awoken) c.Disabled();
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.ToList()) c.Destroyed();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            EngineLoop.objects.Remove(this);
            base.DestroyNow();
        }

        // Clones this object and its children without waking them; map takes every original object to its clone.
        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var clone = new GameObject(name) { m_Active = false, tag = tag, layer = layer };
            map[this] = clone;
            foreach (var c in components)
            {
                var cc = c.GetType() == typeof(Transform) ? clone.transform : clone.Add(c.GetType());
                if (cc is Transform ct) ct.CopyFrom((Transform)c);
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
                map[c] = cc;
            }
            foreach (var child in transform.children) child.gameObject.CloneTree(map).transform.SetParent(clone.transform, false);
            clone.m_Active = m_Active;
            return clone;
        }
    }
}
