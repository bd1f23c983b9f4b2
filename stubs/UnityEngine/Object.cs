// Stand-in for the Unity engine (not rebuilt): Object with Unity's null, destruction, Instantiate and the Find* lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        string m_Name = "";
        internal bool destroyed;
        internal bool keepOnLoad;

        public string name { get => this is Component c ? c.gameObject.m_Name : m_Name; set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; } }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? IsNull(this) : o is Object x && this == x;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) EngineLoop.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!EngineLoop.pendingDestroys.Contains(obj)) EngineLoop.pendingDestroys.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() => destroyed = true;

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // Unity accepts only a root GameObject, or a component on one, and warns otherwise;
            // this stub instead marks the root of whatever object it is given, so passing a child
            // keeps its whole hierarchy.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original)
        {
            if (original is GameObject || original is Component)
            {
                var src = original is Component oc ? oc.gameObject : (GameObject)original;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var clone = src.CloneTree(map);
                clone.name = src.name + "(Clone)";
                foreach (var pair in map) if (pair.Key is Component k && !(k is Transform)) CopyFields(k, pair.Value, map);
                clone.Activate(true);
                return original is Component ? (Object)map[original] : clone;
            }
            var copy = original is ScriptableObject ? (Object)Activator.CreateInstance(original.GetType(), true) : (Object)original.MemberwiseClone();
            if (copy is ScriptableObject so) CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            (copy as ScriptableObject)?.Loaded();
            return copy;
        }

        // Copies the fields that Unity serializes (public or [SerializeField], not [NonSerialized]), remapping references.
        internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
        }
        internal static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name.StartsWith("SerializeField")));

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate d) return CloneListener(d, map);
            if (depth > 7) return v;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return arr;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CloneValue(e, map, depth + 1));
                return list;
            }
            if (type.IsValueType || !type.IsSerializable) return v;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // A listener on an object of the clone, or on a closure over such objects, is bound to their clones.
        static Delegate CloneListener(Delegate d, Dictionary<object, object> map)
        {
            object target = d.Target;
            if (target is Object o) target = map.TryGetValue(o, out var m) ? m : o;
            else if (target != null)
            {
                target = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(target) is Object fo && map.TryGetValue(fo, out var fm)) f.SetValue(target, fm);
            }
            return target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Found(type).ToList();
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
        static IEnumerable<Object> Found(Type type)
        {
            foreach (var go in EngineLoop.objects.ToList())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToList()) if (c && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in EngineLoop.assets.ToList()) if (so && type.IsInstanceOfType(so)) yield return so;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Loaded();
            return so;
        }
        // A new live instance (created, cloned or read from its asset file): Awake then OnEnable.
        internal void Loaded()
        {
            EngineLoop.assets.Add(this);
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
        internal override void DestroyNow()
        {
            Messages.Call(this, "OnDisable");
            Messages.Call(this, "OnDestroy");
            EngineLoop.assets.Remove(this);
            base.DestroyNow();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    // Finds and calls a Unity message (private too, declared in any base class).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        // The nearest declaration with 0 or 1 parameter, preferring 1 when an argument is given.
        static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (cache.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return cache[(type, name, withArg)] = m;
        }
        internal static bool Call(object target, string name, object arg = null) => Call(target, name, arg, out _);
        internal static bool Call(object target, string name, object arg, out object result)
        {
            result = null;
            var m = Find(target.GetType(), name, arg != null);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }
}
