// Stands in for the Unity player loop: the frame the host runs, MonoBehaviour messages, coroutines and the Destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame advances time by this fixed 1/30 second unless the caller passes another dt.
        /// Unity's Time.deltaTime follows the real elapsed time instead.
        /// </summary>
        public const float FrameStep = 1f / 30f;

        public static Action<string> Log;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<string[]> _messages = new List<string[]>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static int _frame;

        public static IEnumerable<GameObject> Objects
        {
            get { return _objects.Where(go => !go._destroyed).ToList(); }
        }

        public static void Frame(float dt = FrameStep)
        {
            _frame++;
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManager.LoadPending();
            var messages = _messages.ToList();
            _messages.Clear();
            foreach (var m in messages)
            {
                var target = GameObject.Find(m[0]);
                if (target == null)
                {
                    Debug.LogWarning("SendMessage: object " + m[0] + " not found!");
                    continue;
                }
                target.SendMessage(m[1], m[2]);
            }
            foreach (var b in Behaviours())
            {
                if (b.Live && !b.Started)
                {
                    b.Started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours())
            {
                if (b.Live && b.Started)
                {
                    Send(b, "Update");
                }
            }
            RunCoroutines(false);
            foreach (var b in Behaviours())
            {
                if (b.Live && b.Started)
                {
                    Send(b, "LateUpdate");
                }
            }
            RunCoroutines(true);
            while (_destroyQueue.Count > 0)
            {
                var queue = _destroyQueue.ToList();
                _destroyQueue.Clear();
                foreach (var obj in queue)
                {
                    DestroyNow(obj);
                }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 0.001f);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            // OnDestroy may make new objects (a singleton asked for again): they go too
            for (var roots = Roots(); roots.Count > 0; roots = Roots())
            {
                foreach (var go in roots)
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _destroyQueue.Clear();
            _coroutines.Clear();
            _messages.Clear();
            _frame = 0;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Application.OpenedUrls.Clear();
            Application.IsQuitRequested = false;
        }

        static List<GameObject> Roots()
        {
            return Objects.Where(go => go.transform.parent == null).ToList();
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours())
            {
                if (b.Live)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (var b in Behaviours())
            {
                if (b.Live)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void QueueMessage(string gameObject, string method, string message)
        {
            _messages.Add(new[] { gameObject, method, message });
        }

        static List<Behaviour> Behaviours()
        {
            return _objects.SelectMany(go => go.Components).OfType<Behaviour>().ToList();
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (!_methods.TryGetValue(key, out method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (name == "OnApplicationPause" ? 1 : 0));
                }
                _methods[key] = method;
            }
            return method;
        }

        static void Send(Behaviour b, string name, params object[] args)
        {
            var method = Method(b.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // including Update, Awake and OnEnable. Unity runs a message as a coroutine only
                // for Start and a few event messages, never for Update, Awake or OnEnable.
                var result = method.Invoke(b, args.Length == 0 ? null : args);
                if (result is IEnumerator && b is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)b, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (!c.Awoken)
            {
                c.Awoken = true;
                c.Awaken();
                if (b != null)
                {
                    Send(b, "Awake");
                }
            }
            if (b != null && b.enabled && !b.Live && !b._destroyed && b.gameObject.activeInHierarchy)
            {
                b.Live = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            var b = c as Behaviour;
            if (b != null && b.Live)
            {
                b.Live = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.Awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active != wasActive)
            {
                SetLive(go, active);
            }
        }

        static void SetLive(GameObject go, bool active)
        {
            foreach (var c in go.Components.ToList())
            {
                if (go.activeInHierarchy != active)
                {
                    return;
                }
                if (active)
                {
                    Activate(c);
                }
                else
                {
                    StopCoroutines(c as MonoBehaviour);
                    Deactivate(c);
                }
            }
            foreach (var child in go.transform.Children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    SetLive(child.gameObject, active);
                }
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.Children.Select(t => t.gameObject));
            }
            return list;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                var all = Subtree(go);
                foreach (var o in all)
                {
                    foreach (var c in o.Components.ToList())
                    {
                        DestroyComponent(c);
                    }
                }
                var parent = go.transform.parent;
                if (parent != null)
                {
                    parent.Children.Remove(go.transform);
                }
                foreach (var o in all)
                {
                    o.transform._destroyed = true;
                    o._destroyed = true;
                    _objects.Remove(o);
                }
            }
            else if (component is Transform)
            {
                // Destroying a Transform here destroys its whole game object and subtree. Unity
                // refuses to destroy a Transform component and logs an error instead.
                DestroyNow(component.gameObject);
            }
            else if (component != null)
            {
                DestroyComponent(component);
                component.gameObject.Components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform || c._destroyed)
            {
                return;
            }
            StopCoroutines(c as MonoBehaviour);
            Deactivate(c);
            var b = c as Behaviour;
            if (b != null && b.Awoken)
            {
                Send(b, "OnDestroy");
            }
            c._destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner, Routine = routine };
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.Done)
            {
                Finish(co);
                return;
            }
            co.Frame = _frame;
            co.Wait = co.Routine.Current;
            var nested = co.Wait as IEnumerator;
            if (nested != null)
            {
                co.Nested = StartCoroutine(co.Owner, nested);
                co.Wait = co.Nested;
            }
            var seconds = co.Wait as WaitForSeconds;
            if (seconds != null)
            {
                co.Until = Time.time + seconds.Seconds;
            }
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            _coroutines.Remove(co);
            if (co.Nested != null && !co.Nested.Done)
            {
                Finish(co.Nested);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.Wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || co.Frame == _frame)
            {
                return false;
            }
            if (co.Wait is WaitForSeconds)
            {
                return Time.time + 0.0001f >= co.Until;
            }
            if (co.Wait is Coroutine)
            {
                return ((Coroutine)co.Wait).Done;
            }
            if (co.Wait is AsyncOperation)
            {
                return ((AsyncOperation)co.Wait).isDone;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (!co.Done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = _coroutines.FirstOrDefault(c => c.Owner == owner && c.Routine == routine);
            if (co != null)
            {
                Finish(co);
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                Finish(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null)
            {
                return;
            }
            foreach (var co in _coroutines.Where(c => ReferenceEquals(c.Owner, owner)).ToList())
            {
                Finish(co);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Wait;
        internal Coroutine Nested;
        internal float Until;
        internal int Frame;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
