// Stand-in for the Unity engine's SceneManager: scenes are named sets of roots that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<(string, AsyncOperation)> s_Pending = new List<(string, AsyncOperation)>();

        public static void Register(string sceneName, Action createRoots) => s_Scenes[sceneName] = createRoots;

        public static void LoadScene(string sceneName)
        {
            if (!s_Scenes.TryGetValue(sceneName, out var createRoots))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // Unity completes LoadScene in the next frame, but here the old roots are destroyed
            // and the new ones built before this call returns.
            foreach (var root in EngineLoop.s_Roots.ToArray())
                if (!root.gameObject.m_DontDestroyOnLoad) Object.DestroyImmediate(root.gameObject);
            createRoots();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, op));
            return op;
        }

        internal static void RunPending()
        {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var (name, op) in pending)
            {
                LoadScene(name);
                op.isDone = true;
            }
        }

        internal static void Clear()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
        }
    }
}
