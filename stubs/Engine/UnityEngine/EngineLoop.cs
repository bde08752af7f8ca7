// Stand-in for the Unity engine's player loop and Time: frames, lifetime messages, destroy queue, main-thread queue.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> s_DestroyQueue = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();
        static bool s_PauseSent;
        internal static bool s_Quit;
        internal static int s_MainThreadId = Thread.CurrentThread.ManagedThreadId;

        // Every object of the scene, parents before children.
        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var c in t.m_Children) Walk(c); }
            foreach (var r in s_Roots.ToArray()) Walk(r);
            return list;
        }

        public static void Invoke(Action action) => s_MainThread.Enqueue(action);

        // For a host that runs its own frames: true once Application.Quit was called.
        public static bool IsQuitting => s_Quit;

        internal static void QueueDestroy(Object obj, float delay) => s_DestroyQueue.Add((obj, Time.time + delay));

        public static void Step(float deltaTime)
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.Advance(deltaTime);
            while (s_MainThread.TryDequeue(out var action))
                Messages.Guard(action);
            SceneManagement.SceneManager.RunPending();
            StartNew();

            Time.s_FixedAccumulator += Time.deltaTime;
            for (int i = 0; i < 15 && Time.s_FixedAccumulator >= Time.fixedDeltaTime; i++)
            {
                Time.s_FixedAccumulator -= Time.fixedDeltaTime;
                // Time.deltaTime keeps the frame's value during FixedUpdate here, whereas Unity
                // returns fixedDeltaTime while FixedUpdate runs.
                Broadcast("FixedUpdate");
            }
            if (Time.s_FixedAccumulator >= Time.fixedDeltaTime) Time.s_FixedAccumulator = 0;

            Broadcast("Update");
            Coroutine.RunAll(false);
            Broadcast("LateUpdate");
            // Sends OnApplicationPause(false) once, after the first frame's LateUpdate; nothing
            // here ever sends true, whereas Unity sends true when the application is paused.
            if (!s_PauseSent)
            {
                s_PauseSent = true;
                foreach (var mb in s_Behaviours.ToArray())
                    if (mb.isActiveAndEnabled) Messages.Send(mb, "OnApplicationPause", false);
            }
            Coroutine.RunAll(true);

            foreach (var d in s_DestroyQueue.ToArray())
            {
                if (d.due > Time.time) continue;
                s_DestroyQueue.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
        }

        static void StartNew()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled && mb.m_GameObject.IsLive)
                {
                    mb.m_Started = true;
                    Messages.Send(mb, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.IsLive)
                    Messages.Send(mb, message);
        }

        public static void Run()
        {
            var clock = Stopwatch.StartNew();
            double last = 0;
            s_Quit = false;
            while (!s_Quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Like the engine's maximumDeltaTime: a long stall (or frames run meanwhile by a
                // command such as `wait`) counts as one third of a second.
                Step((float)Math.Min(now - last, 1.0 / 3));
                last = now;
                double wait = 1.0 / 60 - (clock.Elapsed.TotalSeconds - now);
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed) Messages.Send(mb, "OnApplicationQuit");
        }

        // For tests: a fresh world (no objects, time 0, empty PlayerPrefs, no scenes registered).
        public static void Reset()
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            // OnDestroy handlers may create objects again (a singleton looked up late): a few passes.
            for (int pass = 0; pass < 5 && s_Roots.Count > 0; pass++)
                foreach (var r in s_Roots.ToArray()) Object.DestroyImmediate(r.gameObject);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            while (s_MainThread.TryDequeue(out _)) { }
            s_PauseSent = false;
            s_Quit = false;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Resources.s_Cache.Clear();
            SceneManagement.SceneManager.Clear();
        }
    }

    // Finds and sends the Unity messages (Awake, Start, Update, ...) by name, private ones included.
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_Cache = new ConcurrentDictionary<(Type, string), MethodInfo>();
        static readonly object[] s_NoArgs = new object[0];

        static MethodInfo Find(Type type, string name, int argc)
        {
            return s_Cache.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == key.Item2 && m.GetParameters().Length == argc && !m.ContainsGenericParameters) return m;
                return null;
            });
        }

        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? s_NoArgs : args, null);
                if (result is System.Collections.IEnumerator routine && name == "Start") target.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float s_FixedAccumulator;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = s_FixedAccumulator = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
