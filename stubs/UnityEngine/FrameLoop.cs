// Stand-in for the Unity engine's player loop: component lifecycle (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnGUI for a layout and each key event of the frame, then a layout and a repaint, OnDisable, OnDestroy), coroutines, Invoke,
// deferred Destroy and scene loads, advanced a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class FrameLoop
    {
        /// <summary>Scaled-less length of one simulated frame in seconds.</summary>
        public static float FrameDuration = 1f / 60f;
        /// <summary>Raised after each fixed step's FixedUpdate calls (the physics step of the stand-in).</summary>
        internal static event Action FixedStep;
        /// <summary>Raised after each frame's Update calls and coroutines, before LateUpdate (the animators' step).</summary>
        internal static event Action AnimationStep;
        /// <summary>Raised at the end of each frame (input "this frame" state is cleared there).</summary>
        internal static event Action FrameEnded;
        /// <summary>Raised at the start of each frame, before any script runs.</summary>
        internal static event Action FrameStarted;
        /// <summary>Raised by Reset, so the libraries' own state starts afresh too.</summary>
        internal static event Action Resetting;

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Action> sceneQueue = new List<Action>();
        static float fixedAccumulator;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        /// <summary>Opens the player's first scene, as the engine does at start-up.</summary>
        public static void LoadFirstScene(string name) => SceneManager.OpenFirstScene(name);

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Step()
        {
            FrameStarted?.Invoke();
            foreach (var load in sceneQueue.ToArray()) { sceneQueue.Remove(load); load(); }
            Time.BeginFrame(FrameDuration);
            CallStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in Live()) Send(b, "FixedUpdate");
                FixedStep?.Invoke();
                Time.inFixedStep = false;
            }
            foreach (var b in Live()) Send(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            AnimationStep?.Invoke();
            foreach (var b in Live()) Send(b, "LateUpdate");
            foreach (var e in Input.GuiEvents()) { Event.current = e; foreach (var b in Live()) Send(b, "OnGUI"); }
            Event.current = new Event();
            RunCoroutines(true);
            ProcessDestroys();
            FrameEnded?.Invoke();
        }

        /// <summary>Destroys every object and resets time and scenes, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); sceneQueue.Clear();
            scriptableObjects.Clear();
            Resetting?.Invoke();
            fixedAccumulator = 0;
            Time.Reset();
            SceneManager.Reset();
        }

        internal static IEnumerable<GameObject> AllGameObjects() => gameObjects.Where(g => !g.isDestroyed).ToArray();
        static IEnumerable<MonoBehaviour> Live() => behaviours.Where(b => b.isActiveAndEnabled && b.started).ToArray();
        internal static void Register(GameObject go) => gameObjects.Add(go);

        static void CallStarts()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
        }

        // Lifecycle ------------------------------------------------------------------------------------------

        internal static void Activate(Component c)
        {
            if (c.isDestroyed) return;
            if (c is MonoBehaviour mb && !behaviours.Contains(mb)) behaviours.Add(mb);
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabledState && !c.isDestroyed && c.gameObject.activeInHierarchy) Enable(b);
        }
        internal static void Enable(Behaviour b) => Send(b, "OnEnable");

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Activate(c);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabledState && c.awoken) Send(b, "OnDisable");
                if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
            }
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.isDestroyed) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
                if (entry.time <= Time.time) { destroyQueue.Remove(entry); DestroyNow(entry.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.isDestroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) DeactivateTree(go);
                    DestroyTree(go);
                    go.transform.parentTransform?.children.Remove(go.transform);
                    go.sceneData?.roots.Remove(go);
                    break;
                case Transform t:
                    // Unity refuses to destroy a Transform and only logs an error. This stub
                    // instead destroys the Transform's whole GameObject, so code that relies on
                    // the refusal behaves differently here.
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is Behaviour b && b.enabledState && c.awoken && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    if (c.awoken) Send(c, "OnDestroy");
                    Forget(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); scriptableObjects.Remove((ScriptableObject)obj); }
                    obj.isDestroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            // Each component's OnDestroy still finds its siblings, as in the engine; then they all go.
            var components = go.components.ToArray();
            foreach (var c in components) if (c.awoken) Send(c, "OnDestroy");
            foreach (var c in components) Forget(c);
            go.isDestroyed = true;
            gameObjects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.isDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.target == mb);
            }
        }

        // Messages -------------------------------------------------------------------------------------------

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a parameterless message method by name, as the engine does; an exception is logged, not thrown.</summary>
        internal static void Send(Object target, string message)
        {
            if (target is null || target.isDestroyed) return;
            var m = FindMethod(target.GetType(), message);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                // Unity runs only some messages, such as Start, as coroutines, and does not run an
                // IEnumerator returned from Awake or Update. This stub starts a coroutine for any
                // message method that returns one, as long as the target is a MonoBehaviour.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>Sends a message to every awake script, as the engine does after a level load.</summary>
        internal static void SendToAll(string message)
        {
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.isDestroyed) Send(b, message);
        }

        // Coroutines -----------------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { co.finished = true; coroutines.Remove(co); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.finished || co.owner.isDestroyed) { coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeAt;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartup >= co.resumeAt;
                case Coroutine other: return !endOfFrame && other.finished;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Time.frameCount > co.yieldFrame;
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is WaitForSecondsRealtime wr) co.resumeAt = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
            co.finished = true;
            coroutines.Remove(co);
        }

        // Invoke ---------------------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) =>
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay, repeat = repeat });
        internal static void CancelInvokes(MonoBehaviour target, string method) => invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour target, string method) => invokes.Any(i => i.target == target && i.method == method);

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.target.isDestroyed) { invokes.Remove(entry); continue; }
                if (entry.time > Time.time || !invokes.Contains(entry)) continue;
                if (entry.repeat > 0) entry.time += entry.repeat; else invokes.Remove(entry);
                Send(entry.target, entry.method);
            }
        }
    }

    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal object wait;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool finished;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; Root = routine; stack.Push(routine);
            var n = routine.GetType().Name;
            MethodName = n.StartsWith("<") && n.IndexOf('>') > 1 ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public partial class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }
}
