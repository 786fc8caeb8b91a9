/*
 * Stands in for the Unity engine's player loop, and is the small host side that is not Unity's
 * API: the example and the tests register the scenes' set-up code, connect pads, press buttons and
 * step frames through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static int nextScene = -1;
        static readonly Dictionary<int, Action> setUps = new Dictionary<int, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static bool settingUp;
        static int frame;

        /// <summary>
        /// True once Application.Quit has been called: the run ends.
        /// </summary>
        public static bool quit { get; internal set; }

        public static IEnumerable<GameObject> Kept => kept;

        /// <summary>
        /// Empties the scene and starts time, input and the quit flag afresh.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            kept.Clear();
            doomed.Clear();
            routines.Clear();
            nextScene = -1;
            frame = 0;
            Time.time = 0;
            quit = false;
            Input.NextFrame();
            Input.NextFrame();
        }

        public static void RegisterScene(int buildIndex, Action setUp)
        {
            setUps[buildIndex] = setUp;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, sets up the scene and wakes it.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            scene.RemoveAll(o => !Under(o, kept.Contains));
            settingUp = true;
            setUps[buildIndex]();
            settingUp = false;
            Debug.Log("Scene " + buildIndex + " loaded");
            Wake();
        }

        /// <summary>
        /// Takes an object set up in code, with its children, out of the scene, to serve as a prefab.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            scene.RemoveAll(o => Under(o, p => p == prefab));
        }

        public static void ConnectPads(params string[] names)
        {
            Input.pads = names;
        }

        public static void Press(string buttonName)
        {
            Input.down.Add(buttonName);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        /// <summary>
        /// Runs one frame of 1/60 s: pending Starts, physics, Update, coroutines, LateUpdate, then
        /// the frame's destroys and scene load.
        /// </summary>
        public static void Step()
        {
            Time.time = ++frame / 60f;
            Wake();
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Rigidbody.Step(1 / 60f);
            List<MonoBehaviour> running = Behaviours().ToList();
            running.ForEach(b => Send(b, "Update"));
            foreach (var r in routines.ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy && scene.Contains(r.owner.gameObject))
                {
                    if (Time.time >= r.until)
                    {
                        Resume(r.owner, r.routine);
                    }
                    else
                    {
                        routines.Add(r);
                    }
                }
            }
            running.ForEach(b => Send(b, "LateUpdate"));
            Input.NextFrame();
            scene.RemoveAll(o => Under(o, doomed.Contains));
            doomed.ForEach(o => o.transform.parent?.children.Remove(o.transform));
            doomed.Clear();
            if (nextScene >= 0)
            {
                int index = nextScene;
                nextScene = -1;
                LoadScene(index);
            }
        }

        internal static IEnumerable<GameObject> Live()
        {
            return scene.Where(o => o.activeInHierarchy);
        }

        internal static void Wake()
        {
            if (settingUp)
            {
                return;
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.components.AddRange(source.components.Skip(1).Select(c => c.Copy(copy)));
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        /// <summary>
        /// Calls the message on each script of an active object; what a script throws is printed as
        /// an error line and the frame goes on.
        /// </summary>
        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, args));
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        static bool Under(GameObject o, Func<GameObject, bool> test)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
            {
                if (test(t.gameObject))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
