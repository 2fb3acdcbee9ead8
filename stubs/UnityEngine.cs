// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events), which only runs
// inside Unity: the members the project calls, a frame step for the host, and a report of what a
// person would see and hear in place of the renderer and the speaker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's part of the engine: the clock, the frame step and the report.</summary>
    public static class Engine
    {
        internal static double now;
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double due, Action continuation)> delays = new List<(double, Action)>();

        /// <summary>What a person would see and hear, each line with the clock time.</summary>
        public static readonly List<string> Log = new List<string>();
        public static event Action<string> Reported;

        /// <summary>Starts an empty engine at time 0.</summary>
        public static void Reset()
        {
            now = 0;
            unstarted.Clear();
            coroutines.Clear();
            delays.Clear();
            Log.Clear();
        }

        /// <summary>Advances the clock, runs pending Start calls, then resumes what is due.</summary>
        public static void Step(float delta)
        {
            now += delta;
            foreach (var behaviour in unstarted.ToArray())
            {
                if (!behaviour.gameObject.activeInHierarchy) continue;
                unstarted.Remove(behaviour);
                Call(behaviour, "Start");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && now >= coroutine.resumeAt) Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var delay in delays.ToArray())
            {
                if (now < delay.due) continue;
                delays.Remove(delay);
                delay.continuation();
            }
        }

        internal static void Report(string text)
        {
            var line = $"{now,7:F2}s  {text}";
            Log.Add(line);
            Reported?.Invoke(line);
        }

        internal static void Created(MonoBehaviour behaviour) => unstarted.Add(behaviour);

        internal static void After(double seconds, Action continuation) => delays.Add((now + seconds, continuation));

        internal static void Call(MonoBehaviour behaviour, string message) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner) => coroutines.ForEach(c => c.done |= c.owner == owner);

        static void Advance(Coroutine coroutine)
        {
            // A yielded value other than WaitForSeconds resumes the routine at the next Step. A
            // yielded Coroutine is not waited for here, unlike Unity, which resumes only when that
            // coroutine has finished.
            if (!coroutine.routine.MoveNext()) coroutine.done = true;
            else coroutine.resumeAt = now + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
    }

    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (var type in componentTypes) AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Created(behaviour);
                if (activeInHierarchy) behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            foreach (var component in components)
                if (component is T t) found.Add(t);
            foreach (var child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// Hiding ends the coroutines below; showing wakes what has not woken yet. A change of state
        /// is reported.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Report((value ? "shown " : "hidden ") + name);
            // Showing and hiding here only calls Awake and stops coroutines. OnEnable and
            // OnDisable are never called, whereas Unity sends them to the behaviours whose active
            // state changes.
            foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!value) behaviour.StopAllCoroutines();
                else if (behaviour.gameObject.activeInHierarchy) behaviour.Wake();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 position;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 localPosition
        {
            get => position;
            set
            {
                position = value;
                Engine.Report($"{name} at {value}");
            }
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        bool awake;

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Engine.Call(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        /// <summary>
        /// Ends the routines started by that name; routines started from an IEnumerator have none,
        /// and nothing here starts one by name, so this ends nothing.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines() => Engine.StopAll(this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x:F4}, {y:F4}, {z:F4})";
    }

    public class Animator : Component
    {
        public void Play(string stateName) => Engine.Report($"{name} plays animation \"{stateName}\"");
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Report($"{name} particles play");
        public void Pause() => Engine.Report($"{name} particles pause");
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip of silence, lengthSamples / frequency seconds long.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public void Play() => Engine.Report($"sound {clip.name} ({clip.length:F1}s)");
        public void PlayOneShot(AudioClip oneShot) => Engine.Report($"sound {oneShot.name} ({oneShot.length:F1}s)");
        public void Stop() => Engine.Report($"sound {clip?.name} stopped");
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so AddComponent adds no required component. Unity adds the
        /// required component when the component that requires it is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
