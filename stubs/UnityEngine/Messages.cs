// Part of the engine stand-in: finds message methods by name, whatever their access, and calls them as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;

            if (cache.TryGetValue((type, name), out found))
                return found;

            for (Type current = type; current != null && found == null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }

            cache[(type, name)] = found;
            return found;
        }

        // An exception thrown by the message is logged and the caller goes on, as in Unity.
        public static void Send(object target, string name, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), name);

            if (method == null)
                return;

            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }
    }
}
