// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): only the members
// the scripts call, on one thread. PlayerLoop is the engine's frame loop, run by the console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _active = value;
            if (!value) PlayerLoop.StopInactive();
        }

        /// <summary>
        /// Unlike Unity, adding a component here runs no Awake, OnEnable or Start, so the host
        /// calls ListenerFrameComponent.Start itself.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return _components.OfType<T>().Concat(transform.children
                .SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Prints every digit of each float, whereas Unity's Vector3.ToString rounds them to a few
        /// decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => PlayerLoop.Stop(routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The frame loop: advances Time, resumes coroutines whose wait is over, and ends those whose
    /// object was hidden. A routine runs to its first yield inside StartCoroutine.
    /// </summary>
    public static class PlayerLoop
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();
        private static double _clock;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine) => Running.Remove(coroutine);

        internal static void StopInactive() =>
            Running.RemoveAll(c => c.owner != null && !c.owner.gameObject.activeInHierarchy);

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                Running.Remove(coroutine);
                return;
            }
            coroutine.wakeTime = _clock + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        public static void RunFrame(float deltaTime)
        {
            _clock += deltaTime;
            Time.time = (float)_clock;
            foreach (var coroutine in Running.ToArray())
            {
                // A small tolerance, so that float sums of frame steps meet waits given in seconds.
                if (Running.Contains(coroutine) && coroutine.wakeTime <= _clock + 0.0001) Step(coroutine);
            }
        }

        public static void Reset()
        {
            Running.Clear();
            _clock = 0;
            Time.time = 0f;
        }
    }

    public class Animator : MonoBehaviour
    {
        public string playedState { get; private set; }
        /// <summary>
        /// Only records the state name, whereas Unity's Animator plays the animation.
        /// </summary>
        public void Play(string stateName) => playedState = stateName;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>The speaker's stand-in: playing prints the clip's name.</summary>
    public class AudioSource : MonoBehaviour
    {
        private float _endTime;
        public AudioClip clip;

        /// <summary>
        /// Prints the clip name instead of playing sound as Unity does; _endTime only lets Stop
        /// report whether the clip was still running.
        /// </summary>
        public void Play()
        {
            _endTime = Time.time + clip.length;
            Debug.Log("audio: " + clip.name);
        }

        public void Stop()
        {
            if (Time.time < _endTime) Debug.Log("audio stopped: " + clip.name);
            _endTime = 0f;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        /// <summary>
        /// This stub ignores the type, whereas Unity adds the required component when the script is
        /// added.
        /// </summary>
        public RequireComponentAttribute(Type type)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}
