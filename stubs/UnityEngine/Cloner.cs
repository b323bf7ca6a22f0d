// Part of the Unity stand-in: Object.Instantiate. A GameObject (or a component's GameObject) is copied
// with its whole tree; each component's fields are copied the way Unity serializes them (public and
// [SerializeField] fields of serializable types, arrays and List<T> too; for the stand-in library
// classes also their auto-properties), and a field that points to an object or component of the copied
// tree is pointed at the copy. The copy goes into the scene; Awake/OnEnable run if it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Headless;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 7;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component component = original as Component;
            if ((object)go == null && (object)component == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject source = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject rootCopy = CopyTree(source, null, map);
            rootCopy.name = source.name + "(Clone)";
            if (position.HasValue) rootCopy.transform.position = position.Value;
            if (rotation.HasValue) rootCopy.transform.rotation = rotation.Value;

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            }
            foreach (Object copied in map.Values)
            {
                MonoBehaviour behaviour = copied as MonoBehaviour;
                if ((object)behaviour != null) Engine.RegisterBehaviour(behaviour);
            }
            Engine.RefreshTree(rootCopy);
            return (object)go != null ? rootCopy : map[component];
        }

        private static GameObject CopyTree(GameObject source, Transform parentCopy, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            if ((object)parentCopy != null)
            {
                Engine.RemoveRoot(copy);
                copy.transform.SetParentSilently(parentCopy);
            }
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveSilently(source.activeSelf);
            Transform from = source.transform, to = copy.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            map[source] = copy;
            map[from] = to;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Create(c.GetType());
                n.owner = copy;
                copy.components.Add(n);
                Behaviour behaviour = n as Behaviour;
                if ((object)behaviour != null) behaviour.SetEnabledSilently(((Behaviour)c).enabled);
                map[c] = n;
            }
            foreach (Transform child in from.children)
            {
                if (!child.gameObject.destroyed) CopyTree(child.gameObject, to, map);
            }
            return copy;
        }

        private static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Serialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            bool visible = f.IsPublic || f.IsDefined(typeof(SerializeField), false)
                || (f.Name.EndsWith("k__BackingField") && f.DeclaringType.Assembly == typeof(Object).Assembly);
            return visible && SerializableType(f.FieldType);
        }

        private static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Arrays of arrays and Lists of Lists pass here when the innermost type passes; Unity
            // does not serialize nested containers, so it would not carry such fields into the
            // copy.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            // Every struct passes, marked [Serializable] or not, DateTime and decimal included;
            // Unity serializes only its own built-in structs and custom ones marked
            // [Serializable].
            if (t.IsValueType) return true;
            if (t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? string.Empty).StartsWith("System");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            // A struct is returned as it stands, so an object reference inside it still points
            // into the original tree; Unity would point such a reference at the copy.
            if (type.IsValueType || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth >= MaxDepth) return null;
            // The copy is built from the value's runtime type, so a derived class held in a
            // base-typed field stays derived; Unity, without [SerializeReference], rebuilds the
            // declared field type.
            object instance = Create(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
