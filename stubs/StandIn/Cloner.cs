// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy and its components. Game
// scripts get their serialized fields copied (public or [SerializeField], serializable types);
// engine components get all their state. References into the copied hierarchy point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool worldPose, (Vector3 pos, Quaternion rot)? pose) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a component");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);

            Transform t = copy.transform;
            // With a parent and worldPose true, the copy keeps the source's local pose under the
            // new parent, whereas Unity keeps its world pose.
            if (parent != null)
            {
                t._parent = parent;
                parent.children.Add(t);
            }
            if (pose.HasValue)
            {
                t.position = pose.Value.pos;
                t.rotation = pose.Value.rot;
            }
            else if (!worldPose && parent == null)
            {
                t._localPosition = source.transform.position;
                t._localRotation = source.transform.rotation;
            }
            Engine.Awaken(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag,
                layer = source.layer,
                _activeSelf = source._activeSelf,
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform._localPosition = source.transform._localPosition;
            copy.transform._localRotation = source.transform._localRotation;
            copy.transform._localScale = source.transform._localScale;
            if (source.transform is RectTransform rs) ((RectTransform)copy.transform).sizeDelta = rs.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform._parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform) return;
            if (from is Behaviour fb) ((Behaviour)to)._enabled = fb._enabled;
            bool script = from.GetType().Assembly != typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || script && !IsSerialized(f)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, script));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            // Any struct passes here, even one without [Serializable], which Unity does not
            // serialize.
            if (t.IsValueType) return true;
            return t.IsClass && !t.IsAbstract && IsMarkedSerializable(t);
        }

        static bool IsMarkedSerializable(Type t) => t.GetCustomAttribute<SerializableAttribute>(false) != null && !typeof(Delegate).IsAssignableFrom(t);

        /// <summary>Copies a field's value, pointing references into the copy where they have one.</summary>
        static object Copy(object value, Dictionary<object, object> map, bool script)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    // Unlike Unity, which copies an event's persistent listeners, the copy gets a
                    // fresh event with none.
                    return Activator.CreateInstance(e.GetType());
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map, script), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map, script));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsValueType || IsMarkedSerializable(type))
            {
                object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
                // Every field of a nested serializable object is copied, private ones too, whereas
                // Unity keeps only public and [SerializeField] fields.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Copy(f.GetValue(value), map, script));
                return copy;
            }
            return script ? null : value;
        }
    }
}
