// Replacement for VallezaFramework, the UI/scene framework the scripts are written against: windows,
// scene components with timed tasks, and the registry behind the generated listener calls. Only what
// src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>Marks a method that the generated listener calls reach.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }

    /// <summary>Editor-time helper; nothing at run time.</summary>
    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }

    /// <summary>Editor-time helper; nothing at run time.</summary>
    public class ChildBaseWindowGenerateScripts : MonoBehaviour
    {
    }

    internal static class Entities
    {
        /// <summary>The object of that name under <paramref name="under"/>, hidden ones included.</summary>
        public static GameObject Find(Transform under, string name) =>
            under.gameObject.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        public static void Display(Component from, bool show, string[] names)
        {
            foreach (var name in names) Find(from.transform.root, name).SetActive(show);
        }
    }

    public abstract class BaseWindow : MonoBehaviour
    {
        public abstract void Init();
        protected abstract void InitView();
        protected abstract void InitListener();

        public virtual void OnViewHide()
        {
        }

        internal void Prepare()
        {
            InitView();
            InitListener();
            gameObject.SetActive(false);
        }

        protected void BindUi(ref GameObject obj, string name) => obj = Entities.Find(transform, name);

        protected void BindUi<T>(ref T component, string name) where T : Component =>
            component = Entities.Find(transform, name).GetComponent<T>();

        protected void DisPlayObj(bool show, GameObject obj) => obj.SetActive(show);

        protected void DisPlayObj(bool show, Component ui) => ui.gameObject.SetActive(show);

        protected void DisplayEntity(bool show, params string[] names) => Entities.Display(this, show, names);

        protected T GetEntity<T>(string name) where T : Component =>
            Entities.Find(transform.root, name).GetComponent<T>();

        /// <summary>Shows the window of that type and runs its Init.</summary>
        public void ShowView(Type viewType)
        {
            var view = transform.root.gameObject.GetComponentsInChildren<BaseWindow>(true).First(w => w.GetType() == viewType);
            view.gameObject.SetActive(true);
            view.Init();
        }

        protected void HideThisView()
        {
            OnViewHide();
            gameObject.SetActive(false);
        }
    }

    public abstract class ChildBaseWindow : BaseWindow
    {
        public int itemIndex;

        public virtual void OnSelect()
        {
        }

        public virtual void OnUnSelect()
        {
        }

        public virtual void InitData(int itemIndexValue, string content) => itemIndex = itemIndexValue;
    }

    public abstract class SceneComponent : MonoBehaviour
    {
        private readonly Dictionary<string, Coroutine> _tasks = new Dictionary<string, Coroutine>();

        public abstract void StartComponent();
        public abstract void EndComponent();

        protected void DisplayEntity(bool show, params string[] names) => Entities.Display(this, show, names);

        protected T GetEntity<T>(string name) where T : Component =>
            Entities.Find(transform.root, name).GetComponent<T>();

        /// <summary>
        /// Runs action after delay seconds, count times; onStart before the first wait and onEnd
        /// after the last run, when given. A task of the same name is replaced.
        /// </summary>
        protected void AddTask(string name, float delay, int count, Action onStart, Action onEnd, Action action)
        {
            DeleteTask(name);
            _tasks[name] = StartCoroutine(RunTask(delay, count, onStart, onEnd, action));
        }

        protected void DeleteTask(string name)
        {
            if (_tasks.Remove(name, out var task)) StopCoroutine(task);
        }

        private static IEnumerator RunTask(float delay, int count, Action onStart, Action onEnd, Action action)
        {
            onStart?.Invoke();
            for (var i = 0; i < count; i++)
            {
                yield return new WaitForSeconds(delay);
                action();
            }
            onEnd?.Invoke();
        }
    }

    public partial class ListenerFrameComponent : MonoBehaviour
    {
        public static ListenerFrameComponent Instance;

        private readonly Dictionary<string, (object target, MethodInfo method)> _listeners =
            new Dictionary<string, (object target, MethodInfo method)>();

        /// <summary>
        /// The framework's start, once the scene is built: windows and list items are prepared and
        /// hidden, scene components started, and the [AddListenerEvent] methods registered.
        /// </summary>
        public void Start()
        {
            Instance = this;
            var scene = transform.root.gameObject;
            var windows = scene.GetComponentsInChildren<BaseWindow>(true);
            var components = scene.GetComponentsInChildren<SceneComponent>(true);
            foreach (var window in windows) window.Prepare();
            foreach (var component in components) component.StartComponent();
            foreach (var target in windows.Cast<object>().Concat(components))
            {
                foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                             .Where(m => m.IsDefined(typeof(AddListenerEventAttribute))))
                {
                    _listeners[target.GetType().Name + "." + method.Name] = (target, method);
                }
            }
        }

        /// <summary>Runs the method registered under that class and method name; nothing if none is.</summary>
        public void CallListener(string className, string methodName, params object[] args)
        {
            if (_listeners.TryGetValue(className + "." + methodName, out var listener))
                listener.method.Invoke(listener.target, args);
        }
    }
}
