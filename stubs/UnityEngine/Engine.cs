// Stand-in for Unity's engine services that the scripts call (Debug, Input, Resources, Application,
// Camera, Physics, Time), headless: the host program sets the input and acts on what is asked of it.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        /// <summary>Logs a failed assertion and goes on.</summary>
        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed\n" + new StackTrace(1, true));
        }
    }

    public enum KeyCode { None, Space, RightArrow, LeftArrow, UpArrow, DownArrow, A, D, Q, S, V, W, Escape }

    /// <summary>The host sets the pointer and the keys and buttons each frame; a down or up lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> buttonsDown = new HashSet<int>();
        public static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
    }

    /// <summary>There is no art: an asset is blank and named by its path.</summary>
    public class Sprite : Object { }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public static class Application
    {
        /// <summary>Set by Quit, for the host to stop.</summary>
        public static bool quitRequested;

        /// <summary>There is no browser here: the URL is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("URL: " + url);
        public static void Quit() => quitRequested = true;
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public struct Ray { }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; }
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();
        public Ray ScreenPointToRay(Vector3 position) => new Ray();
    }

    /// <summary>The scenes are UI only, with no colliders: a ray finds nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }
}
