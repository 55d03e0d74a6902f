// Engine stand-in: the player loop. Not a Unity API: the host program (example/) and the tests use
// it to name the root classes of each scene, load a scene and run frames. Each frame advances the
// clock by a fixed step and runs, in Unity's order: posted async continuations, Start, FixedUpdate,
// Update, coroutines, tweens (FrameTick), LateUpdate, OnGUI, end-of-frame coroutines, then the objects
// destroyed during the frame and a pending scene load. An exception in a message is logged with
// Debug.LogException and the frame goes on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Seconds of game time that one frame takes.</summary>
        public const float FrameStep = 0.02f;

        private static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<CoroutineRunner> coroutines = new List<CoroutineRunner>();
        private static readonly List<(Object target, float time)> pendingDestroy = new List<(Object, float)>();
        private static readonly List<(string name, bool additive, AsyncOperation operation)> pendingLoads =
            new List<(string, bool, AsyncOperation)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly FrameSynchronizationContext context = new FrameSynchronizationContext();

        /// <summary>Raised once a frame after the coroutines, for the tween stand-in.</summary>
        public static event Action FrameTick;

        /// <summary>Every line that Debug printed, so a test can read the log.</summary>
        public static readonly List<string> Log = new List<string>();

        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get; private set; } = "";

        /// <summary>Names the root classes that loading a scene creates, one object each.</summary>
        public static void RegisterScene(string name, params Type[] rootClasses) => scenes[name] = rootClasses;

        /// <summary>
        /// Clears every object, coroutine, scene and setting, and reloads PlayerPrefs from their
        /// file, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            scenes.Clear();
            Log.Clear();
            FrameTick = null;
            QuitRequested = false;
            ActiveScene = "";
            context.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
            Resources.ClearCache();
            Input.PressedThisFrame.Clear();
        }

        /// <summary>Loads a scene at once, as the player does with its first scene.</summary>
        public static void LoadScene(string name) => WithContext(() => DoLoad(name, false, null));

        public static void RunFrames(int count, bool realTimePacing = false)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                RunFrame();
                if (realTimePacing)
                {
                    Thread.Sleep((int)(FrameStep * 1000));
                }
            }
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000, bool realTimePacing = false)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition())
                {
                    return true;
                }
                RunFrames(1, realTimePacing);
            }
            return condition();
        }

        public static void RunFrame() => WithContext(Frame);

        /// <summary>
        /// The thread that runs frames is the game's main thread: it keeps the engine's context,
        /// so what a script awaits, or a host or test starts between frames, goes on in a frame.
        /// </summary>
        private static void WithContext(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            action();
        }

        private static void Frame()
        {
            // Game time advances by FrameStep each frame whatever real time has passed, and
            // FixedUpdate below runs exactly once per frame; Unity runs as many fixed steps as the
            // elapsed time calls for, which can be zero or several.
            Time.Advance(FrameStep);
            context.RunPosted();

            foreach (var b in LiveBehaviours())
            {
                if (!b.started && b.awoken && b.enabled && Object.IsAlive(b))
                {
                    b.started = true;
                    var result = Call(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            Broadcast("FixedUpdate");
            Physics2D.Step();
            StepCoroutines(Wait.FixedUpdate);
            Broadcast("Update");
            StepCoroutines(Wait.Frame);
            try
            {
                FrameTick?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Broadcast("LateUpdate");
            // OnGUI is called once here, with no GUI event; Unity calls it once per GUI event, so
            // at least twice a frame, for layout and for repaint.
            Broadcast("OnGUI");
            StepCoroutines(Wait.EndOfFrame);
            Input.PressedThisFrame.Clear();
            ProcessDestroy();
            ProcessLoads();
        }

        // ----- objects -----

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>Every live GameObject of the loaded scenes, active or not, parents first.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            foreach (var root in roots.ToArray())
            {
                AddTree(root.transform, all);
            }
            return all.Where(go => !go.destroyed);
        }

        private static void AddTree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (var child in t.children.ToArray())
            {
                AddTree(child, all);
            }
        }

        private static List<Behaviour> LiveBehaviours() =>
            SceneObjects().Where(go => go.IsLive).SelectMany(go => go.components.OfType<Behaviour>()).ToList();

        /// <summary>Calls a message by name on every live, enabled behaviour that has it.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var b in LiveBehaviours())
            {
                if (b.awoken && b.enabled && Object.IsAlive(b) && b.gameObject.IsLive && (b.started || message != "Update" && message != "LateUpdate" && message != "FixedUpdate" && message != "OnGUI"))
                {
                    Call(b, message, args);
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var component in go.components.ToArray())
            {
                Awaken(component);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Awaken(Component component)
        {
            if (!(component is Behaviour b) || component.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.IsLive && !b.destroyed)
            {
                CallEnable(b);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                if (b.enableCalled)
                {
                    CallDisable(b);
                }
                coroutines.RemoveAll(r => r.Owner == b);
            }
        }

        internal static void CallEnable(Behaviour b)
        {
            b.enableCalled = true;
            Call(b, "OnEnable");
        }

        internal static void CallDisable(Behaviour b)
        {
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        private static void ProcessDestroy()
        {
            var due = pendingDestroy.Where(p => p.time <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var (target, _) in due)
            {
                if (Object.IsAlive(target))
                {
                    DestroyNow(target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in go.components.ToArray())
                {
                    DestroyComponent(component);
                }
                if (go.transform.parentRef != null)
                {
                    go.transform.parentRef.children.Remove(go.transform);
                }
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                if (b.enableCalled)
                {
                    CallDisable(b);
                }
                coroutines.RemoveAll(r => r.Owner == b);
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        // ----- messages -----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (!methods.TryGetValue((type, name), out var method))
                {
                    for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    {
                        method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == name && !m.IsAbstract);
                    }
                    methods[(type, name)] = method;
                }
                return method;
            }
        }

        /// <summary>Calls a message by name on one behaviour, if it has it; exceptions are logged.</summary>
        public static object Call(Component target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            var parameters = method.GetParameters();
            object[] callArgs = parameters.Length == 0 ? null : parameters.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            try
            {
                return method.Invoke(target, callArgs);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ----- coroutines -----

        internal enum Wait
        {
            Frame,
            FixedUpdate,
            EndOfFrame
        }

        private sealed class CoroutineRunner
        {
            public MonoBehaviour Owner;
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public Wait WaitKind = Wait.Frame;
            public float ResumeAt;
            public bool RealTime;
            public Coroutine WaitingFor;
            public AsyncOperation WaitingOperation;
            public CustomYieldInstruction WaitingCustom;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var runner = new CoroutineRunner { Owner = owner, Handle = new Coroutine() };
            runner.Handle.Routine = routine;
            runner.Stack.Push(routine);
            coroutines.Add(runner);
            Advance(runner);
            return runner.Handle;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var runner in coroutines.Where(r => r.Owner == owner && r.Handle.Routine == routine).ToList())
            {
                Finish(runner);
            }
        }

        internal static void StopCoroutine(Coroutine handle)
        {
            foreach (var runner in coroutines.Where(r => r.Handle == handle).ToList())
            {
                Finish(runner);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var runner in coroutines.Where(r => r.Owner == owner).ToList())
            {
                Finish(runner);
            }
        }

        private static void Finish(CoroutineRunner runner)
        {
            coroutines.Remove(runner);
            runner.Handle.Done = true;
        }

        private static void StepCoroutines(Wait kind)
        {
            foreach (var runner in coroutines.ToList())
            {
                if (!coroutines.Contains(runner) || runner.WaitKind != kind)
                {
                    continue;
                }
                if (runner.WaitingFor != null && !runner.WaitingFor.Done)
                {
                    continue;
                }
                if (runner.WaitingOperation != null && !runner.WaitingOperation.isDone)
                {
                    continue;
                }
                if (runner.WaitingCustom != null && runner.WaitingCustom.keepWaiting)
                {
                    continue;
                }
                if ((runner.RealTime ? Time.realtimeSinceStartup : Time.time) < runner.ResumeAt)
                {
                    continue;
                }
                Advance(runner);
            }
        }

        private static void Advance(CoroutineRunner runner)
        {
            runner.WaitKind = Wait.Frame;
            runner.ResumeAt = 0f;
            runner.RealTime = false;
            runner.WaitingFor = null;
            runner.WaitingOperation = null;
            runner.WaitingCustom = null;
            while (runner.Stack.Count > 0)
            {
                var top = runner.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(runner);
                    return;
                }
                if (!coroutines.Contains(runner))
                {
                    return;
                }
                if (!moved)
                {
                    runner.Stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        runner.Stack.Push(nested);
                        continue;
                    case WaitForSeconds seconds:
                        runner.ResumeAt = Time.time + seconds.Seconds;
                        return;
                    case WaitForSecondsRealtime real:
                        runner.RealTime = true;
                        runner.ResumeAt = Time.realtimeSinceStartup + real.Seconds;
                        return;
                    case WaitForFixedUpdate _:
                        runner.WaitKind = Wait.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        runner.WaitKind = Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        runner.WaitingFor = other;
                        return;
                    case AsyncOperation operation:
                        runner.WaitingOperation = operation;
                        return;
                    case CustomYieldInstruction custom:
                        runner.WaitingCustom = custom;
                        return;
                    default:
                        return;
                }
            }
            Finish(runner);
        }

        // ----- scenes -----

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            pendingLoads.Add((name, additive, operation));
            return operation;
        }

        /// <summary>
        /// Every load requested during the frame is done here, at its end, in request order;
        /// Unity's asynchronous loads can span several frames.
        /// </summary>
        private static void ProcessLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var (name, additive, operation) = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                DoLoad(name, additive, operation);
            }
        }

        private static void DoLoad(string name, bool additive, AsyncOperation operation)
        {
            if (!scenes.TryGetValue(name, out var rootClasses))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (var go in roots.Where(r => !r.keptOnLoad).ToList())
                {
                    DestroyNow(go);
                }
                pendingDestroy.RemoveAll(p => !Object.IsAlive(p.target));
                ActiveScene = name;
            }
            Debug.Log($"Scene loaded: {name} ({string.Join(", ", rootClasses.Select(t => t.Name))})");
            foreach (var type in rootClasses)
            {
                // A scene here is one new root object per registered class, each given a component
                // of that class; Unity instead creates the objects saved in the scene asset.
                new GameObject(type.Name).AddComponent(type);
            }
            if (operation != null)
            {
                operation.isDone = true;
            }
        }

        // ----- async continuations -----

        private sealed class FrameSynchronizationContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            /// <summary>
            /// Send runs the callback at once on the calling thread; Unity's context does that only
            /// on the main thread, and otherwise queues the callback and waits for it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            public void Clear()
            {
                while (queue.TryDequeue(out _))
                {
                }
            }

            public void RunPosted()
            {
                int count = queue.Count;
                for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
                {
                    try
                    {
                        item.Item1(item.Item2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
