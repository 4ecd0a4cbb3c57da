// Stands in for the Unity engine, which cannot be had here: the frame loop that the host drives,
// messages by name, coroutines and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: it registers the scene builders, marks prefabs and runs
    /// one step per frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<GameObject> doomed = new List<GameObject>();

        private static readonly List<Routine> routines = new List<Routine>();

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static Action[] scenes;

        private static int frame;

        internal static int pendingLevel = -1;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int resumeFrame;
            public float resumeTime;
        }

        /// <summary>
        /// Drops every object, even those kept through loads, and builds scene 0.
        /// </summary>
        public static void Begin(params Action[] sceneBuilders)
        {
            objects.ForEach(o => o.kept = false);
            routines.Clear();
            pendingLevel = -1;
            scenes = sceneBuilders;
            Load(0);
        }

        /// <summary>
        /// Keeps the object and its children out of the scene, as a prefab to copy.
        /// </summary>
        public static void MakePrefab(GameObject target)
        {
            target.prefab = true;
        }

        /// <summary>
        /// One frame: Awake, Start, FixedUpdate, physics, Update, coroutines, then destroyed objects
        /// leave and a pending level loads.
        /// </summary>
        public static void Step()
        {
            Input.BeginStep();
            foreach (MonoBehaviour script in Find<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in Find<MonoBehaviour>().Where(s => s.awoken && !s.started && s.enabled && !doomed.Contains(s.gameObject)))
            {
                script.started = true;
                Send(script, "Start");
            }
            Run("FixedUpdate");
            Physics2D.Simulate();
            Run("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (frame >= routine.resumeFrame && Time.time + 0.0001f >= routine.resumeTime)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }
            doomed.ForEach(Doom);
            doomed.Clear();
            objects.RemoveAll(o => o.destroyed);
            frame++;
            Time.time = frame * Time.fixedDeltaTime;
            if (pendingLevel >= 0)
            {
                Load(pendingLevel);
                pendingLevel = -1;
            }
        }

        /// <summary>
        /// The components of type T on active objects of the scene, in creation order.
        /// </summary>
        internal static T[] Find<T>() where T : Component
        {
            return objects.Where(o => o.InScene).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Calls a method by name, private ones too; an exception is printed and play goes on.
        /// </summary>
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            (Type, string) key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = methods[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Sends a message to every script of the object, switched off or not.
        /// </summary>
        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(script, message, arg);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Resume(new Routine { owner = owner, steps = steps });
        }

        internal static void Load(int level)
        {
            objects.Where(o => !o.Root.kept).ToList().ForEach(Doom);
            objects.RemoveAll(o => o.destroyed);
            Application.loadedLevel = level;
            scenes[level]();
        }

        private static void Run(string message)
        {
            foreach (MonoBehaviour script in Find<MonoBehaviour>().Where(s => s.started && s.enabled))
            {
                Send(script, message);
            }
        }

        private static void Resume(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeFrame = frame + 1;
            routine.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
            routines.Add(routine);
        }

        private static void Doom(GameObject target)
        {
            target.destroyed = true;
            foreach (Transform child in target.transform)
            {
                Doom(child.gameObject);
            }
        }
    }
}
