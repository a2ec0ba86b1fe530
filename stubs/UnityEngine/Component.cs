// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject, enabled or not.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string value)
        {
            return gameObject.tag == value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // This object is always searched; its parents only while active, unless asked for.
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                if (current != transform && !includeInactive && !current.gameObject.activeInHierarchy)
                    continue;

                T found = current.gameObject.GetComponent<T>();

                if (found != null)
                    return found;
            }

            return default(T);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        // OnEnable was sent and OnDisable not yet.
        internal bool enableSent;

        internal bool awoken;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;

                enabledValue = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && !destroyed && gameObject.activeInHierarchy; }
        }
    }
}
