// a stand-in for the Unity engine's host loop, for example/ and tests/ only: not the engine
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();
        private static int frameCount;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        // one frame: start, fixed update and update on active behaviours, then coroutines
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frameCount++;
            foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                {
                    if (behaviour.gameObject.Active && (message != "Start" || !behaviour.started))
                    {
                        behaviour.started |= message == "Start";
                        Send(behaviour, message, null);
                    }
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner == null)
                {
                    routines.Remove(routine);
                }
                else if (frameCount > routine.frame && Time.time >= routine.until)
                {
                    Step(routine);
                }
            }
            Input.wasHeld = Input.mouseHeld;
        }

        // destroys every object, so singletons let go of them, and sets time back
        public static void Reset()
        {
            scene.ToList().ForEach(Object.Destroy);
            routines.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.mouseHeld = Input.wasHeld = false;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        // runs to the next yield: null waits a frame, WaitForSeconds until scaled time reaches its end
        private static void Step(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.frame = frameCount;
                routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
            else
            {
                routines.Remove(routine);
            }
        }

        // a message reaches a method of that name, private too
        internal static void Send(MonoBehaviour behaviour, string message, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
