// Stand-in for UnityEngine.Object: names, Instantiate, Destroy at the end of the frame, Unity's fake null.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;

        internal readonly int instanceId = ++lastId;

        private string objectName;

        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name, GetType().FullName);
        }

        public override bool Equals(object other)
        {
            // A null argument always gives false here; Unity's Equals treats null as its ==
            // operator does, so a destroyed object equals null.
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;

            if (xNull || yNull)
                return xNull && yNull;

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            return (T)SerializedFields.Clone(original, parent);
        }

        public static void Destroy(Object target, float delay = 0f)
        {
            if (target == null)
                return;

            Runtime.ScheduleDestroy(target, delay);
        }

        public static void DestroyImmediate(Object target)
        {
            if (target == null)
                return;

            Runtime.DestroyNow(target);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene and it is never unloaded, so every object survives anyway.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Runtime.FindObjects(typeof(T)).Cast<T>().ToArray();
        }
    }
}
