// Stand-in for UnityEngine.ScriptableObject: a data asset whose serialized lists and classes are never null.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var created = (T)Activator.CreateInstance(typeof(T), true);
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
