// Stand-in for the game engine's serialization as the scripts meet it: Instantiate's copies and
// serialized fields that are never null. Part of the engine stand-in (the engine is not on these
// machines).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Copies
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public;

        internal static GameObject Instantiate(GameObject original, Action<GameObject> place)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.activeFlag = true;
            copy.transform.localPosition = original.transform.position;
            foreach (var pair in map)
                if (pair.Key is MonoBehaviour source && !IsEngineType(source.GetType()))
                {
                    foreach (FieldInfo field in SerializedFields(source.GetType()))
                        field.SetValue(pair.Value, Copy(field.GetValue(source), map));
                    FillDefaults(pair.Value);
                }
            place?.Invoke(copy);
            Engine.AwakeHierarchy(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeFlag = source.activeFlag, layer = source.layer, tag = source.tag };
            if (source.transform.GetType() != typeof(Transform)) go.AddComponent(source.transform.GetType());
            go.transform.CopySettings(source.transform);
            if (parent != null) go.transform.Adopt(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed || c is iTween) continue;
                Component copy = IsEngineType(c.GetType()) ? c.CloneFor(go) : (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (copy is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngineType(Type type) { return type.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(Declared))
                    if (!field.IsNotSerialized && !field.IsInitOnly) yield return field;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string)
                && (t.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? string.Empty).StartsWith("System");
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map), i);
                return result;
            }
            if (value != null && IsSerializableClass(value.GetType()))
            {
                object result = New(value.GetType());
                foreach (FieldInfo field in SerializedFields(value.GetType()))
                    field.SetValue(result, Copy(field.GetValue(value), map));
                return result;
            }
            return value;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Empty arrays, empty strings and new instances of [Serializable] classes in place of null.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 8) return;
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type t = field.FieldType;
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = string.Empty;
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsSerializableClass(t)) value = New(t);
                    field.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(value.GetType())) FillDefaults(value, depth + 1);
            }
        }
    }
}
