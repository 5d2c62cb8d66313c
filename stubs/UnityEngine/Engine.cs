/*
 * Stand-in of the game engine: the host side. It keeps the scene, loads it as the engine loads one
 * (every Awake before the first Start), runs the frame loop in simulated time (Start, FixedUpdate
 * every 0.02 s, Update, Invoke, coroutines, OnGUI), delivers messages, and gives the host calls to
 * step time, move the gaze stick in and out of triggers, and read the log.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly ConcurrentQueue<(string obj, string method, string msg)> nativeMessages = new ConcurrentQueue<(string, string, string)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static bool building;
        static float fixedAccumulator;

        /// <summary>Simulated seconds each frame lasts.</summary>
        public static float FrameTime = 0.02f;
        public static float time { get; private set; }
        internal static bool inFixedUpdate;
        /// <summary>Every line the engine logged: exceptions, messages with no receiver.</summary>
        public static readonly List<string> LogLines = new List<string>();
        public static event Action<string> Logged;

        public static void Log(string line)
        {
            LogLines.Add(line);
            Logged?.Invoke(line);
        }

        /// <summary>Empties the scene, the clock and the log, for a new scene.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToArray()) o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            while (nativeMessages.TryDequeue(out _)) { }
            LogLines.Clear();
            time = 0;
            fixedAccumulator = 0;
            GUI.Reset();
            Input.touches.Clear();
        }

        /// <summary>Objects made from now until LoadScene are a scene: none of them wakes before all exist.</summary>
        public static void BeginScene() => building = true;

        /// <summary>Loads the scene: Awake on every active component, before any Start.</summary>
        public static void LoadScene()
        {
            building = false;
            foreach (var c in AllComponents().OfType<MonoBehaviour>().ToList())
                Wake(c);
        }

        /// <summary>The scene's root objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots() => Objects().Where(o => o.transform.parent == null);
        /// <summary>Raised after each frame, for the host to watch the scene.</summary>
        public static event Action FrameEnded;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> Objects() => objects.Where(o => !o.destroyed).ToList();
        internal static IEnumerable<Component> AllComponents() =>
            objects.Where(o => !o.destroyed).SelectMany(o => o.components).Where(c => !c.destroyed).ToList();

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m && !building && c.gameObject.activeInHierarchy) Wake(m);
        }

        internal static void Activated(GameObject go)
        {
            if (building) return;
            foreach (var m in go.GetComponentsInChildren<MonoBehaviour>()) Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.awoken || !m.gameObject.activeInHierarchy) return;
            m.awoken = true;
            CallMessage(m, "Awake");
        }

        internal static void Destroy(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
            foreach (var c in go.components.ToList()) Destroy(c);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void Destroy(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m && m.awoken) CallMessage(m, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            var all = Methods(type, name);
            return all.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? all.FirstOrDefault();
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a message method; an exception is logged, as the engine logs it, and not thrown on.</summary>
        static bool CallMessage(MonoBehaviour target, string name, object value = null, bool withValue = false)
        {
            var candidates = Methods(target.GetType(), name);
            if (candidates.Length == 0) return false;
            MethodInfo method = withValue
                ? candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value))
                  ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
                : candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null)
            {
                Log($"Failed to call function {name} of class {target.GetType().Name}: the parameters do not match.");
                return true;
            }
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine) Start(target, routine, name);
            }
            catch (TargetInvocationException e)
            {
                Log($"{e.InnerException.GetType().Name}: {e.InnerException.Message} in {target.GetType().Name}.{name}\n{e.InnerException.StackTrace}");
            }
            return true;
        }

        static bool Accepts(Type t, object value) =>
            value == null ? !t.IsValueType : t.IsInstanceOfType(value);

        internal static void Send(GameObject go, string name, object value, bool withValue, bool broadcast)
        {
            if (!go.activeInHierarchy) return;
            var targets = broadcast ? go.GetComponentsInChildren<MonoBehaviour>() : go.components.OfType<MonoBehaviour>().ToArray();
            bool received = false;
            foreach (var m in targets)
                if (!m.destroyed) received |= CallMessage(m, name, value, withValue);
            if (!received) Log($"SendMessage {name} has no receiver! ({go.name})");
        }

        internal static void Later(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));
        internal static void CancelLater(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

        internal sealed class Routine
        {
            public string name;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public WWW waiting;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var r = new Routine { name = name };
            r.stack.Push(routine);
            if (Advance(owner, r)) owner.routines.Add(r);
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        static bool Advance(MonoBehaviour owner, Routine r)
        {
            if (r.waiting != null && !r.waiting.isDone) return true;
            r.waiting = null;
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Log($"{e.GetType().Name}: {e.Message} in coroutine of {owner.GetType().Name}\n{e.StackTrace}");
                    return false;
                }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is WWW w) { r.waiting = w; return true; }
                return true;
            }
            return false;
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Step(float seconds)
        {
            float end = time + seconds - FrameTime / 2;
            do Frame(); while (time < end);
        }

        /// <summary>Waits in simulated time, frame by frame, until the condition holds or the seconds pass.</summary>
        public static bool StepUntil(Func<bool> condition, float seconds)
        {
            float end = time + seconds;
            while (!condition())
            {
                if (time >= end) return false;
                Frame();
            }
            return true;
        }

        static int outsideWork;
        static bool waitingOutside;
        /// <summary>
        /// Work outside the engine (a download, a process) has begun or ended. While any runs, or a
        /// coroutine waits on such work, each frame also lasts its time in real time, so that
        /// simulated time does not outrun it.
        /// </summary>
        /// <summary>Whether outside work runs or a coroutine waits on it.</summary>
        public static bool OutsideWorkPending => outsideWork > 0 || waitingOutside;
        public static void BeginOutsideWork() => System.Threading.Interlocked.Increment(ref outsideWork);
        public static void EndOutsideWork() => System.Threading.Interlocked.Decrement(ref outsideWork);

        public static void Frame()
        {
            time += FrameTime;
            var behaviours = Live();
            foreach (var m in behaviours)
                if (m.awoken && !m.started && m.enabled && Alive(m)) { m.started = true; CallMessage(m, "Start"); }
            fixedAccumulator += FrameTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                foreach (var m in Live()) if (m.started && m.enabled && Alive(m)) CallMessage(m, "FixedUpdate");
                inFixedUpdate = false;
            }
            while (nativeMessages.TryDequeue(out var n))
            {
                var target = GameObject.Find(n.obj);
                if (target != null) target.SendMessage(n.method, n.msg);
                else Log($"SendMessage: object {n.obj} not found!");
            }
            foreach (var m in Live()) if (m.started && m.enabled && Alive(m)) CallMessage(m, "Update");
            foreach (var due in invokes.Where(i => i.at <= time + 1e-5f).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed) CallMessage(due.owner, due.method);
            }
            if (outsideWork > 0 || waitingOutside) System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            waitingOutside = false;
            foreach (var m in Live())
            {
                if (!Alive(m)) { m.routines.Clear(); continue; }
                foreach (var r in m.routines.ToList())
                {
                    if (!m.routines.Contains(r)) continue;
                    if (!Advance(m, r)) m.routines.Remove(r);
                    else if (r.stack.Peek().GetType().GetCustomAttribute<CompilerGeneratedAttribute>() == null) waitingOutside = true;
                }
            }
            GUI.BeginFrame();
            foreach (var m in Live()) if (m.started && m.enabled && Alive(m)) CallMessage(m, "OnGUI");
            GUI.EndFrame();
            FrameEnded?.Invoke();
        }

        static List<MonoBehaviour> Live() => AllComponents().OfType<MonoBehaviour>().ToList();
        static bool Alive(MonoBehaviour m) => !m.destroyed && m.gameObject.activeInHierarchy;

        /// <summary>The gaze stick's collider enters another object's trigger: OnTriggerEnter on both.</summary>
        public static void TriggerEnter(GameObject target, GameObject stick) => Trigger(target, stick, "OnTriggerEnter");
        public static void TriggerExit(GameObject target, GameObject stick) => Trigger(target, stick, "OnTriggerExit");
        static void Trigger(GameObject target, GameObject stick, string message)
        {
            var a = target.GetComponent<Collider>();
            var b = stick.GetComponent<Collider>();
            if (a == null || b == null || !target.activeInHierarchy || !stick.activeInHierarchy) return;
            foreach (var m in target.components.OfType<MonoBehaviour>().ToList()) CallMessage(m, message, b, true);
            foreach (var m in stick.components.OfType<MonoBehaviour>().ToList()) CallMessage(m, message, a, true);
        }

        /// <summary>Sends a message to an object by name on the next frame, as the engine's UnitySendMessage does; any thread may call it.</summary>
        public static void SendNativeMessage(string objectName, string method, string message) =>
            nativeMessages.Enqueue((objectName, method, message ?? string.Empty));

        /// <summary>Resolves the scripts' DllImport("__Internal") to a native library and hands it the send-message function.</summary>
        public static unsafe void UseNativeLibrary(Assembly scripts, string libraryPath)
        {
            IntPtr handle = NativeLibrary.Load(libraryPath);
            NativeLibrary.SetDllImportResolver(scripts, (name, asm, path) => name == "__Internal" ? handle : IntPtr.Zero);
            if (NativeLibrary.TryGetExport(handle, "UnityStub_SetSendMessage", out IntPtr set))
                ((delegate* unmanaged<delegate* unmanaged<IntPtr, IntPtr, IntPtr, void>, void>)set)(&NativeSendMessage);
        }

        [UnmanagedCallersOnly]
        static void NativeSendMessage(IntPtr obj, IntPtr method, IntPtr msg) =>
            SendNativeMessage(Marshal.PtrToStringUTF8(obj), Marshal.PtrToStringUTF8(method), Marshal.PtrToStringUTF8(msg));
    }

    public static class Time
    {
        public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : Engine.FrameTime;
        public static float fixedDeltaTime = 0.02f;
    }
}
