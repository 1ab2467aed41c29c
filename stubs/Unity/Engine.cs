// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement), not Unity
// itself: objects, components, the frame loop, coroutines, time, scenes and logging, with only what the game's
// scripts and the host use. Engine is this stand-in's own entry for the host: it builds scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: Build wakes what it builds once all fields are set, Step runs one frame
    /// (Start, Update, main-loop tasks, tweens, coroutines, 2D contacts, then a pending scene load).
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Action> ticks = new List<Action>();
        static readonly List<(int frame, float at, Action action)> posted = new List<(int, float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> sleeping;
        static int pendingScene = -1;

        /// <summary> Builds the objects of scene i, as the scene file would hold them. </summary>
        public static Action<int> SceneBuilder;
        public static int ActiveScene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }

        public static void Build(Action build)
        {
            sleeping = new List<Component>();
            try
            {
                build();
            }
            finally
            {
                var awake = sleeping;
                sleeping = null;
                foreach (var component in awake)
                {
                    Call(component, "Awake");
                }
            }
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (var behaviour in Live<Behaviour>())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in Live<Behaviour>())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var task in posted.Where(p => p.frame < Time.frameCount && p.at <= Time.time).ToList())
            {
                posted.Remove(task);
                task.action();
            }
            foreach (var tick in ticks.ToList())
            {
                tick();
            }
            foreach (var behaviour in Live<MonoBehaviour>())
            {
                behaviour.RunCoroutines();
            }
            Physics2D.Simulate();
            if (pendingScene >= 0)
            {
                LoadNow();
            }
        }

        /// <summary> Runs frames of the given length until the given time has passed. </summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            for (float t = 0; t < seconds - frame / 2 && !QuitRequested; t += frame)
            {
                Step(frame);
            }
        }

        /// <summary> Ends every object and task, for a fresh start. </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
            {
                Destroy(go);
            }
            ticks.Clear();
            posted.Clear();
            pendingScene = -1;
            ActiveScene = -1;
            QuitRequested = false;
            Time.timeScale = 1;
        }

        internal static void Post(Action action, float delay)
        {
            posted.Add((Time.frameCount, Time.time + delay, action));
        }

        internal static void Load(int scene)
        {
            pendingScene = scene;
        }

        static void LoadNow()
        {
            var scene = pendingScene;
            pendingScene = -1;
            foreach (var go in objects.Where(g => !g.persistent).ToList())
            {
                Destroy(go);
            }
            ActiveScene = scene;
            Build(() => SceneBuilder?.Invoke(scene));
        }

        internal static void Awaken(Component component)
        {
            if (sleeping != null)
            {
                sleeping.Add(component);
            }
            else
            {
                Call(component, "Awake");
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components.ToList())
            {
                Call(c, "OnDestroy");
            }
            foreach (var child in objects.Where(g => g.transform.parent == go.transform).ToList())
            {
                Destroy(child);
            }
        }

        static List<T> Live<T>()
        {
            return objects.ToList().SelectMany(g => g.components.OfType<T>()).ToList();
        }

        /// <summary> Calls a method by name, whatever its access, as the engine calls its messages. </summary>
        internal static void Call(Component target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Object
    {
        public string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.persistent = true;
        }

        /// <summary>
        /// This stub searches only components, so FindObjectsOfType&lt;GameObject&gt;() comes back
        /// empty here, while Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// This stub returns the bare name, while Unity's Object.ToString adds the type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// In this stub, SetActive only sets the flag. Unity also calls OnEnable and OnDisable, and
        /// it stops the object's coroutines at once. Here, coroutines are only dropped in the next
        /// frame's coroutine pass.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            if (component is Transform replaced)
            {
                replaced.parent = transform.parent;
                replaced.localPosition = transform.localPosition;
                replaced.localScale = transform.localScale;
                components[0] = replaced;
                transform = replaced;
                return component;
            }
            components.Add(component);
            // Here Awake is queued or called even when the object is inactive, and OnEnable is
            // never called. Unity waits to call Awake until the object becomes active, and then
            // calls OnEnable.
            Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary> Calls the named method on every component that has it, private ones too. </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }

        /// <summary>
        /// This stub only compares names, while Unity's GameObject.Find also accepts a hierarchy
        /// path separated by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// In this stub, setting parent keeps localPosition, so the world position shifts. Unity's
        /// parent setter keeps the world position and recomputes the local one.
        /// </summary>
        public Transform parent { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// This stub has no rotation: points are only scaled and offset by position, while Unity's
        /// TransformPoint and InverseTransformPoint also apply rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var offset = point - position;
            return new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        internal bool started;
        /// <summary>
        /// In this stub, enabled is only a flag and toggling it calls nothing, while Unity calls
        /// OnEnable and OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            if (Advance(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal void RunCoroutines()
        {
            if (!gameObject.activeInHierarchy)
            {
                coroutines.Clear();
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (Time.time >= coroutine.resumeAt && !Advance(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        static bool Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                return false;
            }
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including a
            // nested Coroutine, resumes on the next frame, while Unity waits for a yielded
            // Coroutine to finish.
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object, while Unity's CreateInstance also calls Awake and
        /// OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying => true;

        /// <summary> UNITY_PERSISTENT_DATA_PATH if set, else the user's local application data. </summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Melravan");

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        internal static void Emit(object message, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stackTrace argument is always empty in this stub, while Unity passes the stack
            // trace of the logged message.
            logMessageReceived?.Invoke(text, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Emit(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.Emit(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Emit(exception, LogType.Exception);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
    }

    public interface IExposedPropertyTable
    {
    }

    /// <summary> A scene reference held by an asset; it resolves to the object the host sets. </summary>
    public struct ExposedReference<T> where T : Object
    {
        public Object defaultValue;

        /// <summary>
        /// This stub ignores the resolver and always returns defaultValue. Unity looks up the
        /// reference's exposed name in the resolver and falls back to defaultValue only when it is
        /// not found.
        /// </summary>
        public T Resolve(IExposedPropertyTable resolver)
        {
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary> Takes effect after the current frame. </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}
