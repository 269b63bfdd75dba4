// A stand-in for the Unity engine. This file holds the three members that the console host needs
// beside Unity's own (Tap, Frame and the Scenes table), and the frame loop, coroutines and scene
// loads behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Scene names and the code that builds each scene.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool tapped;
        internal static string sceneToLoad;

        static readonly List<Routine> routines = new List<Routine>();
        static bool tapNext;
        static double time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        // A touch on the screen: Input.GetMouseButtonDown(0) is true in the next frame only.
        public static void Tap()
        {
            tapNext = true;
        }

        // One frame of the given length: Awake and Start, Update, coroutines, then a scene load.
        public static void Frame(float seconds)
        {
            frame++;
            time += seconds;
            Time.deltaTime = seconds;
            tapped = tapNext;
            tapNext = false;

            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.awoken && Live(behaviour))
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.awoken && !behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Live(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (var routine in routines.ToArray())
            {
                // A coroutine ends with its object.
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time >= routine.resumeAt - 1e-6)
                {
                    Step(routine);
                }
            }

            tapped = false;
            if (sceneToLoad != null)
            {
                Load();
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        // Runs the coroutine at once up to its first yield.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // A null yield waits for the next frame.
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Destroys every object that DontDestroyOnLoad does not keep, then builds the scene.
        static void Load()
        {
            var scene = sceneToLoad;
            sceneToLoad = null;
            foreach (var gameObject in objects.ToArray())
            {
                if (gameObject.kept)
                {
                    continue;
                }
                objects.Remove(gameObject);
                gameObject.SetActive(false);
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                {
                    behaviours.Remove(behaviour);
                    if (behaviour.awoken)
                    {
                        Call(behaviour, "OnDestroy");
                    }
                }
            }
            Scenes[scene]();
        }
    }
}
