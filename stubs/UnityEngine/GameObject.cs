// Stand-in for UnityEngine.GameObject: active self and in hierarchy, tag, components and their lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        private bool activeSelfValue = true;

        /// <summary>
        /// Any string is accepted here; Unity throws when the tag being set is not defined in its
        /// tag list.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool isRect = Array.Exists(components, type => typeof(RectTransform).IsAssignableFrom(type));
            transform = isRect ? new RectTransform() : new Transform();
            Attach(transform);
            Runtime.Register(this);

            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here, while Unity throws a
            // MissingReferenceException for a call on a destroyed object.
            if (value == activeSelfValue || destroyed)
                return;

            bool wasActive = activeInHierarchy;
            activeSelfValue = value;

            if (wasActive != activeInHierarchy)
                Runtime.ActivationChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = CreateComponent(type);

            if (component is MonoBehaviour)
                SerializedFields.FillDefaults(component);

            if (activeInHierarchy)
                Runtime.Activate(component);

            return component;
        }

        internal Component CreateComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                ReplaceTransform(new RectTransform());
                return transform;
            }

            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Runtime.Register(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = transform;
            replacement.CopyFrom(old);
            components[components.IndexOf(old)] = replacement;
            replacement.gameObject = this;
            transform = replacement;
            old.destroyed = true;
        }

        internal void Detach(Component component)
        {
            components.Remove(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                    return match;
            }

            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();

            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                    result.Add(match);
            }

            return result.ToArray();
        }

        // This object is always searched; its children only while active, unless asked for.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>(GetComponents<T>());

            foreach (Transform child in transform.children)
                CollectInChildren(child.gameObject, includeInactive, found);

            return found.Count > 0 ? found[0] : default(T);
        }

        // Depth first, this object first; inactive objects only when asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject target, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !target.activeInHierarchy)
                return;

            result.AddRange(target.GetComponents<T>());

            foreach (Transform child in target.transform.children.ToArray())
                CollectInChildren(child.gameObject, includeInactive, result);
        }

        internal void OnDestroyed()
        {
            foreach (Component component in components)
                component.destroyed = true;
        }
    }
}
