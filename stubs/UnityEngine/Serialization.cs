// Stand-in for the Unity engine's loading of a scene object's serialized state: the inspector's values are
// applied, and every serialized field the data leaves empty gets the engine's default (empty string, empty
// array or list, a new instance of a [Serializable] class), as when the engine loads a scene or a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class FrameLoop
    {
        /// <summary>Applies a scene object's serialized data (JSON of its fields, may be null) to a component or asset.</summary>
        public static void LoadSerialized(Object target, string json)
        {
            if (!string.IsNullOrEmpty(json)) JsonUtility.FromJsonOverwrite(json, target);
            FillDefaults(target, 0);
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void FillDefaults(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            for (var t = obj.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    var value = f.GetValue(obj);
                    if (value == null) { value = DefaultOf(f.FieldType); if (value != null) f.SetValue(obj, value); }
                    if (value is IList list && !(value is string))
                    {
                        foreach (var item in list) if (item != null && IsSerializableClass(item.GetType())) FillDefaults(item, depth + 1);
                    }
                    else if (value != null && IsSerializableClass(value.GetType())) FillDefaults(value, depth + 1);
                }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        static object DefaultOf(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (IsSerializableClass(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return null;
        }
    }
}
