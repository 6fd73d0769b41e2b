// Stand-in for the Unity engine's Time, Application, Debug, Resources, Event and SceneManager.
// Time advances by StandIn.Engine's frame step; Resources.Load gives a blank placeholder of the asked type (the game's art is missing).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float scaled, unscaled, delta, unscaledDelta;
        internal static float levelLoadTime;
        public static float time { get { return scaled; } }
        public static float deltaTime { get { return delta; } }
        public static float unscaledTime { get { return unscaled; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        /// <summary>
        /// Advances with the engine's frame steps like unscaled time, unlike Unity, where it reads
        /// the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaled; } }
        public static float timeSinceLevelLoad { get { return scaled - levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static void Advance(float step) { unscaledDelta = step; delta = step * timeScale; unscaled += step; scaled += delta; }
        internal static void Reset() { scaled = unscaled = delta = unscaledDelta = levelLoadTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Application
    {
        internal static string dataPathValue = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
        internal static string persistentPathValue = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify) is var d && d != "" ? d : System.IO.Path.GetTempPath(), "StandInGame");
        public static string dataPath { get { return dataPathValue; } }
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(persistentPathValue); return persistentPathValue; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string unityVersion { get { return "stand-in"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { Engine.Log?.Invoke(message?.ToString() ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        /// <summary>
        /// Warnings and errors go to the same Log with no level mark, unlike Unity, which logs them
        /// as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            // Any path gives a blank object of the asked type, cached per path and type, unlike
            // Unity, where Load returns null when no asset is at the path.
            if (loaded.TryGetValue((path, type), out var o) && o) return o;
            if (type == typeof(GameObject)) { var go = new GameObject(path.Split('/').Last()); Engine.objects.Remove(go); o = go; }
            else { o = type == typeof(Object) ? new Object() : (Object)Activator.CreateInstance(type); o.name = path.Split('/').Last(); }
            return loaded[(path, type)] = o;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.ToArray(Engine.Find(type, true), type); }
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }

    public class Event
    {
        public static Event current { get; internal set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public KeyCode keyCode { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeIndex;
        public static Scene GetActiveScene() { return new Scene { buildIndex = activeIndex, name = Engine.Scenes[activeIndex] }; }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scenes.Length) { Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return; }
            Engine.pendingScene = sceneBuildIndex;
        }
        public static void LoadScene(string sceneName)
        {
            int i = Array.IndexOf(Engine.Scenes, sceneName);
            if (i < 0) Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.pendingScene = i;
        }
    }
}
