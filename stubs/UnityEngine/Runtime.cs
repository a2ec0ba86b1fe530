// Part of the engine stand-in: the one static world, its frame loop, activation, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Runtime
    {
        public const float FrameTime = 1f / 60f;

        public static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();

        public static int frameCount;
        public static bool quitSent;

        public static void Register(GameObject gameObject)
        {
            roots.Add(gameObject);
        }

        public static void Register(Component component)
        {
            components.Add(component);
        }

        public static IEnumerable<Object> FindObjects(Type type)
        {
            // Only registered components are searched, so asking for GameObject yields nothing
            // here, whereas Unity's FindObjectsOfType also returns active game objects.
            foreach (Component component in components.ToArray())
            {
                if (!component.destroyed && type.IsInstanceOfType(component) && component.gameObject.activeInHierarchy)
                    yield return component;
            }
        }

        public static IEnumerable<T> Live<T>() where T : Component
        {
            return components.OfType<T>().Where(component => !component.destroyed && component.gameObject.activeInHierarchy).ToArray();
        }

        //+
        // Activation
        //+

        public static void ActivationChanged(GameObject target, bool nowActive)
        {
            foreach (Component component in Hierarchy(target).SelectMany(gameObject => gameObject.components).ToArray())
            {
                if (nowActive)
                    Activate(component);
                else
                    Deactivate(component);
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject target)
        {
            yield return target;

            foreach (Transform child in target.transform.children.ToArray())
            {
                foreach (GameObject descendant in Hierarchy(child.gameObject))
                    yield return descendant;
            }
        }

        // Awake when first active in the hierarchy, then OnEnable when enabled.
        public static void Activate(Component component)
        {
            var behaviour = component as MonoBehaviour;

            if (behaviour == null || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                return;

            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Messages.Send(behaviour, "Awake");
            }

            if (behaviour.enabled && !behaviour.enableSent && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableSent = true;
                Messages.Send(behaviour, "OnEnable");
            }
        }

        // Deactivating the object stops its coroutines, as in Unity.
        private static void Deactivate(Component component)
        {
            var behaviour = component as MonoBehaviour;

            if (behaviour == null)
                return;

            StopCoroutines(behaviour, coroutine => true);

            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        public static void EnabledChanged(Behaviour target)
        {
            var behaviour = target as MonoBehaviour;

            if (behaviour == null || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
                return;

            if (behaviour.enabled && !behaviour.enableSent)
            {
                behaviour.enableSent = true;
                Messages.Send(behaviour, "OnEnable");
            }
            else if (!behaviour.enabled && behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        //+
        // The frame
        //+

        public static void Frame()
        {
            // Every frame advances exactly FrameTime, 1/60 s of unscaled time, and nothing is
            // rendered; a Unity frame lasts as long as the real clock says.
            frameCount++;
            Time.BeginFrame(FrameTime);

            RunStarts();

            while (Time.NextFixedStep())
            {
                RunStarts();
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }

            Time.EndFixedSteps();
            RunStarts();
            SendAll("Update");
            RunInvokes();
            RunCoroutines();
            SendAll("LateUpdate");
            RunDestroys();

            if (Application.quitRequested && !quitSent)
            {
                quitSent = true;
                SendToAll("OnApplicationQuit", null);
            }
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            return Live<MonoBehaviour>().Where(behaviour => behaviour.awoken && behaviour.enabled);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    Messages.Send(behaviour, message);
            }
        }

        // Messages such as OnApplicationPause go to every awake script on an active object.
        public static void SendToAll(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.awoken && !behaviour.destroyed)
                    Messages.Send(behaviour, message, argument);
            }
        }

        //+
        // Invoke
        //+

        public static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, Time.timeAsDouble + delay));
        }

        public static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(entry => entry.target == target && (method == null || entry.method == method));
        }

        private static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.due > Time.timeAsDouble + 1e-9 || !invokes.Contains(entry))
                    continue;

                invokes.Remove(entry);

                if (!entry.target.destroyed)
                    Messages.Send(entry.target, entry.method);
            }
        }

        //+
        // Coroutines
        //+

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
                return null;
            }

            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == owner && match(coroutine))
                {
                    coroutine.finished = true;
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Runs the coroutine up to its next yield; a nested IEnumerator runs inside it.
        private static void Step(Coroutine coroutine)
        {
            coroutine.waitingOn = null;

            while (!coroutine.finished)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;

                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Finish(coroutine);
                    return;
                }

                if (coroutine.finished)
                    return;

                if (!moved)
                {
                    coroutine.stack.Pop();

                    if (coroutine.stack.Count == 0)
                    {
                        Finish(coroutine);
                        return;
                    }

                    continue;
                }

                object yielded = top.Current;

                if (yielded is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }

                // Any yielded value other than an IEnumerator, a Coroutine or WaitForSeconds just
                // waits for the coroutine pass of a later frame, whereas Unity resumes
                // WaitForEndOfFrame and WaitForFixedUpdate at their own points in the frame.
                coroutine.waitingOn = yielded;
                coroutine.yieldFrame = frameCount;

                if (yielded is WaitForSeconds wait)
                    coroutine.resumeTime = Time.timeAsDouble + wait.seconds;

                if (yielded is Coroutine child && child.finished)
                    continue;

                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            coroutines.Remove(coroutine);

            // A coroutine waiting on this one resumes at once, as in Unity.
            foreach (Coroutine waiting in coroutines.ToArray())
            {
                if (waiting.waitingOn == coroutine && !waiting.finished)
                    Step(waiting);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.finished)
                    continue;

                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.finished = true;
                    coroutines.Remove(coroutine);
                    continue;
                }

                if (IsReady(coroutine))
                    Step(coroutine);
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            object waitingOn = coroutine.waitingOn;

            if (waitingOn is Coroutine child)
                return child.finished;

            if (coroutine.yieldFrame >= frameCount)
                return false;

            if (waitingOn is WaitForSeconds)
                return Time.timeAsDouble + 1e-9 >= coroutine.resumeTime;

            return true;
        }

        //+
        // Destroy
        //+

        public static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Time.timeAsDouble + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (entry.due > Time.timeAsDouble + 1e-9)
                    continue;

                destroys.Remove(entry);
                DestroyNow(entry.target);
            }

            components.RemoveAll(component => component.destroyed);
        }

        public static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;

            if (target is GameObject gameObject)
            {
                GameObject[] all = Hierarchy(gameObject).ToArray();

                foreach (Component component in all.SelectMany(item => item.components).ToArray())
                    Deactivate(component);

                foreach (Component component in all.SelectMany(item => item.components).ToArray())
                    SendDestroy(component);

                gameObject.transform.DetachFromParent();
                roots.Remove(gameObject);

                foreach (GameObject item in all)
                {
                    item.destroyed = true;
                    item.OnDestroyed();
                }
            }
            else if (target is Component component)
            {
                // Destroying a Transform throws InvalidOperationException here, whereas Unity only
                // logs an error and leaves the object as it was.
                if (component is Transform)
                    throw new InvalidOperationException("Can't destroy Transform component of '" + component.name + "'.");

                Deactivate(component);
                SendDestroy(component);
                component.destroyed = true;
                component.gameObject.Detach(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void SendDestroy(Component component)
        {
            var behaviour = component as MonoBehaviour;

            StopCoroutinesAndInvokes(behaviour);

            if (behaviour != null && behaviour.awoken && !behaviour.destroyed)
                Messages.Send(behaviour, "OnDestroy");
        }

        private static void StopCoroutinesAndInvokes(MonoBehaviour behaviour)
        {
            if (behaviour == null)
                return;

            StopCoroutines(behaviour, coroutine => true);
            CancelInvoke(behaviour, null);
        }

        //+
        // Starting afresh
        //+

        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);

            roots.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            frameCount = 0;
            quitSent = false;
        }
    }
}
