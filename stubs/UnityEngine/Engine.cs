// Stand-in for the Unity engine's frame loop and services, which no registry serves: only what
// src/ calls, and Engine, the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop: the host registers how each scene is built and calls Step once a
    /// frame; messages are found by name, private ones too.
    /// </summary>
    public static class Engine
    {
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int? sceneToLoad;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        public static void Clear()
        {
            objects.Clear();
            touching.Clear();
            sceneToLoad = null;
        }

        public static void Step()
        {
            // Each Step advances Time.time by exactly fixedDeltaTime and runs FixedUpdate once; in
            // Unity a frame's length varies and FixedUpdate may run zero or several times in it.
            Time.time = ++frame * Time.fixedDeltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            SendAll("FixedUpdate");
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.Simulate(Time.fixedDeltaTime);
            }
            List<Collider2D> colliders = Active<Collider2D>();
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
            {
                // A trigger and any other overlapping collider raise OnTriggerEnter2D here with no
                // Rigidbody2D, and no exit or stay message is sent; Unity needs a Rigidbody2D on
                // one of them.
                foreach (Collider2D other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    if (!trigger.Overlaps(other))
                    {
                        touching.Remove((trigger, other));
                    }
                    else if (touching.Add((trigger, other)))
                    {
                        trigger.gameObject.components.ForEach(c => Send(c, "OnTriggerEnter2D", other));
                        other.gameObject.components.ForEach(c => Send(c, "OnTriggerEnter2D", trigger));
                    }
                }
            }
            SendAll("Update");
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                foreach (Invocation invocation in behaviour.invocations.Where(i => i.next <= Time.time).ToList())
                {
                    invocation.next += invocation.rate;
                    Send(behaviour, invocation.method);
                }
            }
            SendAll("LateUpdate");
            if (sceneToLoad is int index)
            {
                Clear();
                scenes[index]();
            }
        }

        internal static List<T> Active<T>()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void SendAll(string message) => Active<MonoBehaviour>().ForEach(b => Send(b, message));

        internal static void Send(Component component, string message, params object[] args)
        {
            if (component is MonoBehaviour)
            {
                component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
            }
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        Space = 32
    }

    /// <summary>
    /// The host sets the mouse, in screen pixels, and the keys held.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    }

    /// <summary>
    /// An orthographic camera whose position is the screen's centre.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The screen is fixed at 800 by 600 here, unlike Unity, where these follow the display; at
        /// size 5 one pixel is 10 / 600 = 1/60 unit.
        /// </summary>
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }

    /// <summary>
    /// Kept as key=value lines in a file in the working directory, so that a save outlives the run.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Write(string key, IFormattable value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Read().TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) => Write(key, value);
        public static void SetFloat(string key, float value) => Write(key, value);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting here; in a Unity player it also closes the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Only the editor draws gizmos.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene asked for replaces the world at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
