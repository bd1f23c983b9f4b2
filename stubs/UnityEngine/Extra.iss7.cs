// Stand-in for the Unity engine (not rebuilt): as Unity's serializer does for a component, its serialized fields of
// serializable classes, lists and arrays hold new empty instances rather than null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        internal static void FillSerialized(object obj, int depth = 0)
        {
            for (var t = obj.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && f.GetValue(obj) == null && Empty(f.FieldType, depth) is object value) f.SetValue(obj, value);
        }

        static object Empty(Type type, int depth)
        {
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (depth > 7 || typeof(Object).IsAssignableFrom(type) || type.IsAbstract || !type.IsClass || !type.IsSerializable
                || (!list && (type.IsGenericType || type.Assembly == typeof(object).Assembly)) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            var value = Activator.CreateInstance(type, true);
            if (!list) FillSerialized(value, depth + 1);
            return value;
        }
    }
}
