// Stand-in for the Unity player, not Unity's API: it holds the scenes and assets that the host lays
// out, the live objects, and the frame loop (Awake, Start, Update, invokes, coroutines and tweens).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static List<GameObject> Objects = new List<GameObject>();
        public static bool HasQuit;

        internal static int ActiveScene, PendingScene = -1;
        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static List<Routine> routines = new List<Routine>();

        class Routine
        {
            public GameObject Owner;
            public MonoBehaviour Behaviour;
            public string Name;
            public IEnumerator Body;
            public float Wait;
            public bool Stopped;
        }

        public static void Start(int scene)
        {
            Objects.Clear();
            routines.Clear();
            keysNext.Clear();
            Time.timeScale = 1;
            HasQuit = false;
            Load(scene);
        }

        public static void Press(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Frame();
            }
        }

        static void Load(int scene)
        {
            PendingScene = -1;
            ActiveScene = scene;
            Objects.RemoveAll(o => !o.Kept);
            routines.RemoveAll(r => !r.Owner.Kept);
            Scenes[scene]();
        }

        static void Frame()
        {
            if (PendingScene >= 0)
            {
                Load(PendingScene);
            }
            // deltaTime is a fixed 1/60 second scaled by timeScale, while Unity measures the real
            // frame time; at timeScale 0 it is 0.
            Time.deltaTime = Time.timeScale / 60f;
            KeysDown.UnionWith(keysNext);
            keysNext.Clear();
            // Awake runs at the start of the frame after an object appears, while Unity calls it
            // as soon as the object is created or loaded.
            foreach (var b in Behaviours().Where(b => !b.awake))
            {
                b.awake = true;
                Call(b, "Awake", null);
            }
            foreach (var b in Behaviours().Where(b => b.awake && !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in Behaviours().Where(b => b.started))
            {
                Call(b, "Update", null);
            }
            // A routine keeps running after its owner is deactivated; Unity stops a coroutine when
            // its GameObject is deactivated.
            foreach (var r in routines.ToArray())
            {
                r.Wait -= Time.deltaTime;
                if (!r.Stopped && r.Wait <= 0.0001f)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.Stopped);
            KeysDown.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.ActiveInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // Runs the body up to its first yield at once, as Unity does when a coroutine starts.
        internal static void Add(GameObject owner, MonoBehaviour behaviour, string name, IEnumerator body)
        {
            var r = new Routine { Owner = owner, Behaviour = behaviour, Name = name, Body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.Body.MoveNext())
            {
                r.Wait = r.Body.Current is WaitForSeconds w ? w.seconds : 0;
            }
            else
            {
                r.Stopped = true;
            }
        }

        internal static void Stop(MonoBehaviour behaviour, string name)
        {
            foreach (var r in routines.Where(r => r.Behaviour == behaviour && r.Name == name))
            {
                r.Stopped = true;
            }
        }

        internal static MethodInfo Method(MonoBehaviour b, string name)
        {
            return b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        // Calls a script's method by name, private or public; like Unity, a script's exception is
        // logged and the frame goes on.
        internal static object Call(MonoBehaviour b, string name, object value)
        {
            var m = Method(b, name);
            try
            {
                return m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }
    }
}
