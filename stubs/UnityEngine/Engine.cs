// Stand-in for the Unity player's frame loop and scene loading (not Unity): keeps the scene's
// objects, calls Awake, Start, Update and OnDestroy, runs coroutines, Invoke and Destroy, and
// loads the scenes that the host registered. The example (the host) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float at)> timedDestroys = new List<(Object, float)>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;

        /// <summary>The root objects of the loaded scene and those kept by DontDestroyOnLoad.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Destroys every object and forgets all timers: a fresh player.</summary>
        public static void Reset()
        {
            roots.ToList().ForEach(DestroyNow);
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            timedDestroys.Clear();
            destroyQueue.Clear();
            frame = 0;
            Time.time = 0f;
            Time.timeScale = 1f;
            SceneManager.Reset();
        }

        /// <summary>One frame: Start, Update, coroutines and timers, then the end of the frame.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var behaviour in startQueue.ToList().Where(behaviour => behaviour == null || behaviour.isActiveAndEnabled))
            {
                startQueue.Remove(behaviour);
                if (behaviour != null)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // Only Awake, Start, Update and OnDestroy are ever called here. Unity also calls
            // OnEnable, OnDisable, LateUpdate and FixedUpdate, but scripts that rely on those get
            // no call in this stub.
            foreach (var behaviour in Live<MonoBehaviour>().Where(behaviour => behaviour.started).ToList())
            {
                if (behaviour != null && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToList().Where(coroutine => coroutine.resumeFrame <= frame && coroutine.resumeAt <= Time.time))
            {
                Resume(coroutine);
            }
            foreach (var invoke in invokes.ToList().Where(invoke => invoke.at <= Time.time))
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                {
                    Call(invoke.owner, invoke.method);
                }
            }
            foreach (var timed in timedDestroys.ToList().Where(timed => timed.at <= Time.time))
            {
                timedDestroys.Remove(timed);
                destroyQueue.Add(timed.target);
            }

            var ending = destroyQueue.ToList();
            destroyQueue.Clear();
            ending.ForEach(DestroyNow);
            SceneManager.LoadPending();
        }

        /// <summary>Awake on every component of the shown objects under go that has not had it.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.InScene)
            {
                return;
            }
            foreach (var component in Subtree(go).SelectMany(each => each.components).ToList())
            {
                if (component.awoken || component.destroyed)
                {
                    continue;
                }
                component.awoken = true;
                if (component is MonoBehaviour behaviour)
                {
                    Call(behaviour, "Awake");
                    startQueue.Add(behaviour);
                }
            }
        }

        /// <summary>go and all below it that are shown, depth first.</summary>
        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                yield break;
            }
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var each in Subtree(child.gameObject))
                {
                    yield return each;
                }
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return roots.ToList().SelectMany(Subtree).SelectMany(go => go.components.OfType<T>());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private static void Resume(Coroutine coroutine)
        {
            // A destroyed behaviour's coroutines stop.
            if (coroutine.owner == null || !coroutine.routine.MoveNext())
            {
                // Deactivating the owner's game object does not stop a coroutine here; it keeps
                // resuming until the owner is destroyed. In Unity, deactivating the GameObject
                // stops its coroutines.
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }

        internal static void Destroy(Object target, float time)
        {
            if (target == null)
            {
                return;
            }
            if (time > 0f)
            {
                timedDestroys.Add((target, Time.time + time));
            }
            else
            {
                destroyQueue.Add(target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }
            if (target is GameObject go)
            {
                go.transform.children.ToList().ForEach(child => DestroyNow(child.gameObject));
                go.components.ToList().ForEach(DestroyNow);
                go.destroyed = true;
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                return;
            }
            if (target is Component component && component.awoken)
            {
                Call(component, "OnDestroy");
            }
            target.destroyed = true;
            (target as Component)?.gameObject.components.Remove((Component)target);
        }

        /// <summary>Calls a lifecycle or invoked method by name, private ones included.</summary>
        private static void Call(Object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[key] = method;
            }
            // An exception thrown by a called method propagates out of Step. Unity logs such
            // exceptions and continues the frame. An Invoke of a missing method does nothing here,
            // where Unity logs an error. An IEnumerator Start is called but its body never runs,
            // where Unity runs it as a coroutine.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
