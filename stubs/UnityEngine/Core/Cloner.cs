// Stand-in for Unity's Instantiate: copies a tree of objects with its components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Player.Hold(() =>
            {
                copy = CopyTree(root, map);
                copy.name = root.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            });
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.activeSelf };
            map[src] = dst;
            foreach (var c in src.components)
                map[c] = c is Transform && !(c is RectTransform) ? dst.transform : dst.AddRaw(c.GetType());
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            }
            if (src is Behaviour sb) ((Behaviour)dst).isEnabled = sb.isEnabled;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                CopyFields(t, src, dst, map);
        }

        static void CopyFields(Type t, object src, object dst, Dictionary<object, object> map)
        {
            bool engine = t.Assembly == typeof(Object).Assembly; // the stand-in's own types keep their state in plain fields
            foreach (var f in t.GetFields(Fields))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !engine && !IsSerialized(f)) continue;
                var v = Copy(f.GetValue(src), engine, map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        // Unity's rule for serialized fields (JsonUtility uses it too)
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static object Copy(object v, bool engine, Dictionary<object, object> map)
        {
            // Here a null field is copied as null. Unity's serializer instead turns a null
            // serialized list, array or [Serializable] class field into an empty one.
            if (v == null) return null;
            if (v is Delegate) return Skip;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (v is string || type.IsValueType) return v;
            if (v is Array a)
            {
                var e = type.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(e)) return Skip;
                var n = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), engine, map); n.SetValue(x == Skip ? null : x, i); }
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0])) return Skip;
                var n = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) { var y = Copy(x, engine, map); n.Add(y == Skip ? null : y); }
                return n;
            }
            if (type.IsSerializable && !(type.Namespace ?? "").StartsWith("System"))
            {
                var n = type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != typeof(object); t = t.BaseType) CopyFields(t, v, n, map);
                return n;
            }
            return engine ? v : Skip;
        }
    }
}
