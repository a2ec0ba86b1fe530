// Part of the engine stand-in: what Unity's serializer does to fields, for new objects and for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private const int MaxDepth = 10;

        private static bool IsEngine(Type type)
        {
            return type.Namespace != null && (type.Namespace == "UnityEngine" || type.Namespace.StartsWith("UnityEngine."));
        }

        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] fields of a serializable type; the engine's own types keep all their fields.
        public static FieldInfo[] Of(Type type)
        {
            FieldInfo[] fields;

            if (cache.TryGetValue(type, out fields))
                return fields;

            var found = new List<FieldInfo>();

            for (Type current = type; current != null && current != typeof(Object) && current != typeof(Component)
                 && current != typeof(Behaviour) && current != typeof(MonoBehaviour) && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;

                    bool engineField = IsEngine(current);
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);

                    if (engineField || (serialized && IsSerializable(field.FieldType)))
                        found.Add(field);
                }
            }

            fields = found.ToArray();
            cache[type] = fields;
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializable(type.GetElementType());

            // A list counts as serializable whenever its element type does, so List<List<int>> or
            // List<int[]> are kept here, while Unity's serializer skips nested collections.
            if (IsList(type))
                return IsSerializable(type.GetGenericArguments()[0]);

            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                   || (type.IsValueType && IsEngine(type)) || IsSerializableClass(type) || (type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false));
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && !typeof(Object).IsAssignableFrom(type)
                   && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        //+
        // New objects: lists, arrays, strings and [Serializable] classes are never null
        //+

        public static void FillDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth)
                return;

            foreach (FieldInfo field in Of(target.GetType()))
            {
                if (IsEngine(field.DeclaringType) || field.GetValue(target) != null)
                    continue;

                Type type = field.FieldType;

                if (type == typeof(string))
                    field.SetValue(target, string.Empty);
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsList(type))
                    field.SetValue(target, Activator.CreateInstance(type));
                else if (IsSerializableClass(type))
                {
                    object value = New(type);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        //+
        // Instantiate
        //+

        public static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject gameObject)
                return CloneHierarchy(gameObject, parent);

            if (original is Component component)
            {
                GameObject root = CloneHierarchy(component.gameObject, parent);
                int index = component.gameObject.components.IndexOf(component);
                return root.components[index];
            }

            var copy = (Object)New(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>(), 0);
            copy.name = original.name + "(Clone)";

            if (copy is ScriptableObject asset)
                asset.Wake();

            return copy;
        }

        private static GameObject CloneHierarchy(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject root = CloneObject(original, map);
            root.name = original.name + "(Clone)";

            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                root.transform.localPosition = original.transform.position;
                root.transform.localRotation = original.transform.rotation;
            }

            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, pair.Value, map, 0);
            }

            if (root.activeInHierarchy)
                Runtime.ActivationChanged(root, true);

            return root;
        }

        // Objects and components first, so references inside the hierarchy can point at the clone.
        private static GameObject CloneObject(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.tag = original.tag;
            map[original] = clone;

            Transform from = original.transform;
            Transform to = clone.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;

            if (from is RectTransform fromRect)
            {
                ((RectTransform)to).anchorMin = fromRect.anchorMin;
                ((RectTransform)to).anchorMax = fromRect.anchorMax;
            }

            foreach (Component component in original.components)
            {
                if (component is Transform || component.destroyed)
                    continue;

                Component copy = clone.CreateComponent(component.GetType());

                if (component is Behaviour behaviour)
                    ((Behaviour)copy).enabled = behaviour.enabled;

                map[component] = copy;
            }

            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneObject(child.gameObject, map);
                childClone.transform.SetParent(to, false);
            }

            if (!original.activeSelf)
                clone.SetActive(false);

            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in Of(source.GetType()))
                field.SetValue(target, Copy(field.GetValue(source), map, depth));
        }

        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            // Structs are returned unchanged, so an Object reference inside a [Serializable]
            // struct still points at the original after cloning, whereas Unity's Instantiate
            // redirects such references to the copied hierarchy too.
            if (value == null || value is string || value.GetType().IsValueType)
                return value;

            if (value is Object reference)
                return map.TryGetValue(reference, out object clone) ? clone : reference;

            if (value is UnityEventBase unityEvent)
                return unityEvent.CloneWith(target => map.TryGetValue(target, out object clone) ? (Object)clone : target);

            if (depth > MaxDepth)
                return null;

            Type type = value.GetType();

            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);

                for (int index = 0; index < array.Length; index++)
                    copy.SetValue(Copy(array.GetValue(index), map, depth + 1), index);

                return copy;
            }

            if (IsList(type))
            {
                var copy = (IList)Activator.CreateInstance(type);

                foreach (object item in (IList)value)
                    copy.Add(Copy(item, map, depth + 1));

                return copy;
            }

            if (IsSerializableClass(type) || IsEngine(type))
            {
                object copy = New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }

            return null;
        }
    }
}
