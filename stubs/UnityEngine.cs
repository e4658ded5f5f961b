// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain replacement with
// only the members that the game's scripts call, so that they build and run outside Unity. Engine is
// the host's part that a Unity player does: it calls Awake and Start and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;
        public string name;

        // Unity's null semantics: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components) component.destroyed = true;
            }

            // Destruction takes effect at once here, whereas Unity delays it until after the
            // current Update loop, so the object still compares unequal to null for the rest of
            // that frame.
            obj.destroyed = true;
            Engine.components.RemoveAll(c => c.destroyed);
        }

        // Scenes are never unloaded here, so every object already lives across scene loads.
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var component in Engine.components)
            {
                if (component is T found) return found;
            }

            return null;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// inspector stands for the values that a scene gives the component; they are set before
        /// Awake, which runs at once. Start runs at the beginning of the next frame.
        /// </summary>
        public T AddComponent<T>(Action<T> inspector = null) where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.components.Add(component);
            inspector?.Invoke(component);

            if (component is MonoBehaviour behaviour)
            {
                Engine.SendMessage(behaviour, "Awake");
                Engine.pendingStart.Add(behaviour);
            }

            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.FindMethod(GetType(), methodName);

            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }

            return Engine.Start(this, methodName, (IEnumerator)Engine.Invoke(this, method));
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, null, routine);

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this && coroutine.methodName == methodName) coroutine.done = true;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>A source plays from the start; Pause and UnPause stop and resume it.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; } = true;

        public void Pause() => isPlaying = false;

        public void UnPause() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads a text file from the Resources folder beside the game's assembly.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // Any asset type other than TextAsset gives null in this stub, unlike Unity, which
            // loads other types such as sprites as well.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder)) return null;

            foreach (var file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            }

            return null;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>max is excluded; when max is not above min, min is returned.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>Both ends are included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(0, 16777217) / 16777216f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage
    {
        Unknown, Korean, English, Japanese, German, Russian, French, Spanish, Italian, Indonesian, Thai,
        ChineseTraditional, Turkish, Portuguese
    }

    /// <summary>The device's values; the host sets them.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is a settable field with a fixed default in the stub, whereas Unity's
        /// SystemInfo.systemMemorySize is read-only and reports the device's own memory.
        /// </summary>
        public static int systemMemorySize = 4096;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
        public static int antiAliasing;
    }

    /// <summary>The host's part: it steps frames and, between runs, clears the whole engine.</summary>
    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frameCount;

        /// <summary>One frame: runs pending Starts, resumes coroutines, advances tweens.</summary>
        public static void Frame(float deltaTime)
        {
            // A frame here never sends Update or LateUpdate, whereas Unity calls them on every
            // enabled behaviour each frame.
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            while (pendingStart.Count > 0)
            {
                var behaviour = pendingStart[0];
                pendingStart.RemoveAt(0);
                // A behaviour gets Start here even when it is disabled, whereas Unity waits until
                // it is enabled.
                if (behaviour != null) SendMessage(behaviour, "Start");
            }

            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.owner != null && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeAt) Step(coroutine);
            }

            coroutines.RemoveAll(c => c.done || c.owner == null);
            DG.Tweening.DOTween.Advance(deltaTime);
        }

        /// <summary>Destroys every object and clears all engine state, as quitting the player does.</summary>
        public static void Reset()
        {
            foreach (var component in components) component.destroyed = component.gameObject.destroyed = true;
            components.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            Time.deltaTime = Time.time = 0f;
            SceneManagement.SceneManager.LoadScene(null);
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs the coroutine to its next yield: null waits for the next frame, WaitForSeconds also for
        // that much game time.
        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }

            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }

            return null;
        }

        internal static object Invoke(MonoBehaviour behaviour, MethodInfo method) =>
            method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal static void SendMessage(MonoBehaviour behaviour, string message)
        {
            var method = FindMethod(behaviour.GetType(), message);
            if (method == null) return;
            if (Invoke(behaviour, method) is IEnumerator routine) behaviour.StartCoroutine(routine);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are not part of this project: loading one only records it as the active scene.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };

        public static Scene GetActiveScene() => active;
    }
}
