// Stand-in for UnityEngine.Events: inspector (persistent) calls and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<(Object target, string method, object argument)> persistentCalls = new List<(Object, string, object)>();

        // What the inspector stores: a public method of the target, with an optional argument.
        public void AddPersistentCall(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add((target, methodName, argument));
        }

        protected void InvokePersistentCalls()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null)
                    continue;

                MethodInfo method = Array.Find(call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public),
                    candidate => candidate.Name == call.method && candidate.GetParameters().Length == (call.argument == null ? 0 : 1));

                // Unity skips a persistent call whose method it cannot find; this stub throws
                // instead.
                if (method == null)
                    throw new MissingMethodException(call.target.GetType().Name, call.method);

                // MethodInfo.Invoke wraps what the target throws in a TargetInvocationException;
                // Unity's persistent calls, bound as delegates, throw it unwrapped.
                method.Invoke(call.target, call.argument == null ? null : new[] { call.argument });
            }
        }

        // Instantiate copies the persistent calls, with targets inside the clone remapped; runtime listeners stay behind.
        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);

            foreach (var call in persistentCalls)
                copy.persistentCalls.Add((remap(call.target), call.method, call.argument is Object reference ? remap(reference) : call.argument));

            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            InvokePersistentCalls();

            foreach (UnityAction listener in listeners.ToArray())
                listener();
        }
    }
}
