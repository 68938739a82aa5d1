// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): scenes are registered by name in
// build order and built in code; a load takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene active = new Scene { buildIndex = -1 };
        static int pending = -1;
        static AsyncOperation operation;

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// The mode is ignored: every load here replaces the scene, while Unity also offers an
        /// additive mode.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return operation = new AsyncOperation();
        }

        static int IndexOf(string sceneName)
        {
            int i = scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.transform.root.gameObject.keep) Engine.Remove(go);
            Engine.loading = true;
            try { scenes[index].build(); }
            finally { Engine.loading = false; }
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Time.levelLoadTime = Time.time;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent is null) Engine.Awaken(go);
            if (operation != null) operation.isDone = true;
            operation = null;
        }
    }
}
