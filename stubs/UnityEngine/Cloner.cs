// Instantiate's deep copy of a hierarchy, with serialized fields copied and in-hierarchy references remapped (stands in for the engine's).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            EngineHost.Build(() =>
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, false);
                // When neither a position nor a parent is given, the clone takes the source's
                // local position and rotation as its world ones. Unity places it at the source's
                // world position and rotation instead, and the two differ only when the source has
                // a parent.
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent != null && worldPositionStays) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            });
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag; go.layer = src.layer;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            foreach (Component c in go.components) if (c != go.transform) EngineHost.ComponentAdded(c);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || (!engineType && !Serialized(f))) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, engineType));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) return false;
            return SerializableType(f.FieldType);
        }
        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists of lists, such as int[][] or List<List<int>>, pass as serialized
            // here and are copied. Unity's serializer skips such nested containers and leaves the
            // clone's field as its declaration made it.
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.Assembly == engine ? t.IsValueType || t.IsSerializable : t.IsSerializable;
        }

        static object Copy(object value, Dictionary<Object, Object> map, bool engineType)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, engineType), i);
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in l) list.Add(Copy(e, map, engineType));
                    return list;
            }
            Type t = value.GetType();
            // A callback bound to an object of the copied hierarchy calls the copy (as a serialized NGUI EventDelegate does).
            if (value is Delegate d) return d.Target is Object o && map.TryGetValue(o, out Object to) ? Delegate.CreateDelegate(t, to, d.Method) : value;
            if (t.Assembly == engine && !t.IsValueType && Array.Exists(t.GetFields(Fields), f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                object holder = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(holder, Copy(f.GetValue(value), map, true));
                return holder;
            }
            if (t.IsPrimitive || t.IsEnum || engineType) return value;
            if (!t.IsSerializable) return value;
            if (t.IsValueType) return value;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
