// Stand-in for UnityEngine.ScriptableObject: a data asset whose serialized lists and classes are never null.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var created = (ScriptableObject)Activator.CreateInstance(type, true);
            created.name = string.Empty;
            SerializedFields.FillDefaults(created);
            created.Wake();
            return created;
        }

        internal void Wake()
        {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }
}
