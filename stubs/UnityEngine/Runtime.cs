// Stand-in for the rest of the Unity engine that the game calls (not the engine):
// time, logging, the application, saved preferences kept in memory for the run,
// screen and render settings, inspector attributes, coroutine waits, UI
// components, scene loading and events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { quitting?.Invoke(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return saved.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return saved.TryGetValue(key, out object v) ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
    }

    public static class Screen
    {
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }

    /// <summary>Waits in scaled time.</summary>
    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in real time.</summary>
    public class WaitForSecondsRealtime
    {
        public float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Button : MonoBehaviour { public bool interactable = true; }
    public class Slider : MonoBehaviour { public float value; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The builders of the scenes, by build index, as the build settings list them.</summary>
        public static List<Action> scenes = new List<Action>();

        /// <summary>Drops the loaded scene's objects and builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls) call(); }
    }
}
