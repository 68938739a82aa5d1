// Stand-in for the Unity engine: the host's side of it, for the example, the scenes and the tests.
// It resets the engine, registers and loads scenes, runs frames and delivers input and contacts.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        /// <summary>Every exception a script threw, as Unity's console would show them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static IEnumerable<string> GuiLabels => GUI.labels;
        public static IDictionary<string, object> Prefs => PlayerPrefs.values;

        public static void Reset(int seed = 0)
        {
            foreach (GameObject go in Engine.objects.ToArray()) Engine.Remove(go);
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.destroyQueue.Clear();
            PlayerPrefs.values.Clear();
            SceneManager.scenes.Clear();
            SceneManager.active = new Scene { buildIndex = -1 };
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.key = KeyCode.None;
            Input.touched = false;
            GUI.labels.Clear();
            Errors.Clear();
            Advertisements.Advertisement.Reset();
            Social.user.authenticated = false;
            Social.scores.Clear();
            Social.progress.Clear();
            Social.uiShown.Clear();
            Seed(seed);
        }

        public static void Seed(int seed) => Random.source = new System.Random(seed);
        public static void RegisterScene(string name, Action build) => SceneManager.scenes.Add((name, build));

        /// <summary>Loads a scene at once, as a device does at launch.</summary>
        public static void Load(int buildIndex)
        {
            SceneManager.LoadScene(buildIndex);
            SceneManager.LoadPending();
        }

        /// <summary>Takes an object out of the scene to serve as a template for Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            Engine.Leave(go);
            return go;
        }

        public static void Frame(float dt = FrameTime) => Engine.Frame(dt);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void PressKey(KeyCode key) => Input.key = key;
        public static void Touch() => Input.touched = true;

        public static bool Trigger(GameObject target, string tag) => Contact(target, tag, other => other.GetComponent<Collider2D>(), "OnTriggerEnter2D");
        public static bool Collide(GameObject target, string tag) => Contact(target, tag, other => new Collision2D(other), "OnCollisionEnter2D");

        static bool Contact(GameObject target, string tag, Func<GameObject, object> contact, string message)
        {
            GameObject[] others = GameObject.FindGameObjectsWithTag(tag);
            if (target == null || others.Length == 0) return false;
            target.SendMessage(message, contact(others[0]));
            return true;
        }
    }
}
