/*
 * Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, Debug,
 * PlayerPrefs (ints kept in a file), SceneManager and the attributes the scripts use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public const float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 can ever report a press in this stub, while Unity's Input reports any
        /// mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.s_mouseDown; }
        public static Vector3 mousePosition { get { return Engine.s_mousePosition; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// The link is recorded and printed instead of being opened, as Unity's Application.OpenURL
        /// would do.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.LastOpenedUrl = url;
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        internal static string s_file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "unity-standin", "playerprefs.txt");
        internal static Dictionary<string, int> s_values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(s_file)
                        ? File.ReadAllLines(s_file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Each call rewrites the whole file in this stub, while Unity's PlayerPrefs keeps changes
        /// in memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_file)));
            File.WriteAllLines(s_file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}
