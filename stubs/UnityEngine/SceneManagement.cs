// Stand-in for UnityEngine.SceneManagement (not Unity): scenes are built by code that the host
// registers under a name; LoadScene takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pending;
        private static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's part: build names the objects of the scene, as its file would.</summary>
        public static void RegisterScene(string sceneName, Action build) => scenes[sceneName] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, awakes it and
        /// raises sceneLoaded.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            var build = scenes[pending];
            active = new Scene { name = pending };
            pending = null;
            Engine.roots.Where(root => !root.dontDestroyOnLoad).ToList().ForEach(Engine.DestroyNow);
            build();
            Engine.roots.ToList().ForEach(Engine.Wake);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
            active = default;
            sceneLoaded = null;
        }
    }
}
