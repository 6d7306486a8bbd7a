// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. The host API (Engine) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the host (the start, the tests) drives. One Frame, in this order:
    ///  1. frameCount + 1; Time.time and deltaTime move by FrameTime * timeScale, the unscaled clocks by FrameTime;
    ///  2. levels asked for with Application.LoadLevelAsync load (their AsyncOperation is done);
    ///  3. the host's input since the last frame applies (at most one press or release per frame; the rest waits);
    ///  4. Start for each script not yet started, then Update (enabled scripts on active objects, in the order attached);
    ///  5. coroutines resume (yield null/0 and unknown values: next frame; WaitForSeconds: scaled time; a WWW: the frame
    ///     loop blocks, in real time, until it is done; an AsyncOperation once done; a nested IEnumerator/Coroutine
    ///     once it has finished, right when it finishes);
    ///  6. due Invokes run; 7. LateUpdate; 8. animations advance by deltaTime, audio by FrameTime;
    ///  9. WaitForEndOfFrame coroutines resume; 10. Object.Destroy'ed objects go; 11. FrameEnded is raised.
    /// A scene's builder runs with Awake (and OnEnable) held back until it returns, as Unity wakes a loaded scene's
    /// objects once they all exist; outside a builder AddComponent wakes the script at once.
    /// A script's exception is printed like Unity's ("Type: message" and the first stack lines) and the frame goes on.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 40f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Animation> animations = new List<Animation>();
        static readonly List<AudioSource> audioSources = new List<AudioSource>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        static List<MonoBehaviour> heldWakes; // while a scene builder runs
        internal static double time, realtime;
        internal static float deltaTime, unscaledDeltaTime;
        internal static int frame;
        static bool inFrame, inEndOfFrame;

        internal sealed class PendingInvoke { public MonoBehaviour target; public MethodInfo method; public double at; }

        // ---- host API ----

        /// <summary>Registers a scene: build creates its objects (new GameObject(...), AddComponent&lt;T&gt;() ...).</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Raised at the end of every frame (after LateUpdate, the animation advance and WaitForEndOfFrame).</summary>
        public static event Action FrameEnded;

        /// <summary>The live root objects.</summary>
        public static IEnumerable<GameObject> Roots => roots.FindAll(r => !r.destroyed);

        /// <summary>Runs frames for that many seconds of unscaled time: ceil(seconds * 40) frames.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(Math.Round(seconds * 40.0, 6));
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Like GameObject.Find, but never makes a placeholder (null when none) and finds inactive objects too
        /// (an active one first).</summary>
        public static GameObject FindExisting(string nameOrPath)
        {
            string[] parts = nameOrPath.Trim('/').Split('/');
            var named = Named(parts[0]);
            GameObject g = named.Find(o => o.activeInHierarchy) ?? (named.Count > 0 ? named[0] : null);
            for (int i = 1; i < parts.Length && g != null; i++)
            {
                var kids = g.transform.children.FindAll(c => c.go.name == parts[i] && !c.destroyed);
                g = (kids.Find(c => c.go.activeInHierarchy) ?? (kids.Count > 0 ? kids[0] : null))?.go;
            }
            return g;
        }

        // ---- input ----
        enum InputKind { Down, Move, Up, Back }
        static readonly Queue<(InputKind kind, GameObject target, Vector2 pos)> inputQueue = new Queue<(InputKind, GameObject, Vector2)>();
        internal static GameObject pointed;
        internal static Vector3 mousePosition;
        internal static bool pointerHeld, pointerDown, pointerUp, backKey;
        static bool releasedLastFrame;

        /// <summary>The pointer goes down on target at screenPos: the next frame has GetMouseButtonDown(0); GetMouseButton(0)
        /// while held; Physics.Raycast reports target (when active and its Collider enabled; one is added where it has none).</summary>
        public static void PointerDown(GameObject target, Vector2 screenPos) => inputQueue.Enqueue((InputKind.Down, target, screenPos));
        /// <summary>mousePosition moves (a drag); the pointed target stays.</summary>
        public static void PointerMove(Vector2 screenPos) => inputQueue.Enqueue((InputKind.Move, null, screenPos));
        /// <summary>The next frame has GetMouseButtonUp(0); Raycast still reports the target on that frame, nothing after.</summary>
        public static void PointerUp() => inputQueue.Enqueue((InputKind.Up, null, default));
        /// <summary>The next frame has GetKeyUp(KeyCode.Escape).</summary>
        public static void BackKey() => inputQueue.Enqueue((InputKind.Back, null, default));

        static void ApplyInput()
        {
            pointerDown = pointerUp = backKey = false;
            if (releasedLastFrame) { pointed = null; releasedLastFrame = false; }
            bool pressOrRelease = false;
            while (inputQueue.Count > 0)
            {
                var e = inputQueue.Peek();
                if (e.kind == InputKind.Down || e.kind == InputKind.Up) { if (pressOrRelease) break; pressOrRelease = true; }
                if (e.kind == InputKind.Back && backKey) break;
                inputQueue.Dequeue();
                switch (e.kind)
                {
                    case InputKind.Down:
                        pointed = e.target; pointerHeld = pointerDown = true; mousePosition = e.pos;
                        if (e.target) e.target.GetComponent<Collider>();
                        break;
                    case InputKind.Move: mousePosition = e.pos; break;
                    case InputKind.Up: pointerHeld = false; pointerUp = releasedLastFrame = true; break;
                    case InputKind.Back: backKey = true; break;
                }
            }
        }

        // ---- the frame ----

        /// <summary>Runs exactly one frame (see the class summary for the order).</summary>
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Frame was called from inside a frame.");
            inFrame = true;
            try
            {
                frame++;
                deltaTime = FrameTime * Time.timeScale;
                unscaledDeltaTime = FrameTime;
                time += deltaTime;
                realtime += FrameTime;

                foreach (var load in pendingLoads.ToArray())
                {
                    pendingLoads.Remove(load);
                    LoadLevel(load.name);
                    load.op.done = true;
                }
                ApplyInput();

                foreach (var b in behaviours.ToArray())
                    if (Runs(b) && !b.started)
                    {
                        b.started = true;
                        if (Call(b, b.Methods.Start) is IEnumerator routine) StartCoroutine(b, routine, null);
                    }
                foreach (var b in behaviours.ToArray()) if (Runs(b) && b.started) Call(b, b.Methods.Update);

                foreach (var c in coroutines.ToArray())
                {
                    if (c.finished || c.lastStepFrame == frame) continue;
                    switch (c.waitingFor)
                    {
                        case WaitForSeconds _: if (time + 1e-6 >= c.resumeAt) Step(c); break;
                        case WaitForEndOfFrame _: break;
                        case WWW www: www.WaitUntilDone(); Step(c); break;
                        case AsyncOperation op: if (op.isDone) Step(c); break;
                        case Coroutine inner: if (inner.finished && !inner.stopped) Step(c); break;
                        default: Step(c); break;
                    }
                }

                var due = invokes.FindAll(i => time + 1e-6 >= i.at);
                due.Sort((a, b) => a.at.CompareTo(b.at));
                foreach (var i in due)
                    if (invokes.Remove(i) && !i.target.destroyed) Call(i.target, i.method);

                foreach (var b in behaviours.ToArray()) if (Runs(b) && b.started) Call(b, b.Methods.LateUpdate);

                foreach (var a in animations.ToArray()) if (!a.destroyed) a.Advance(deltaTime);
                foreach (var s in audioSources.ToArray()) if (!s.destroyed) s.Advance(FrameTime);

                inEndOfFrame = true;
                foreach (var c in coroutines.ToArray())
                    if (!c.finished && c.waitingFor is WaitForEndOfFrame && c.endOfFrame <= frame) Step(c);
                inEndOfFrame = false;

                foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
                pendingDestroy.Clear();
                behaviours.RemoveAll(b => b.destroyed);
                animations.RemoveAll(a => a.destroyed);
                audioSources.RemoveAll(s => s.destroyed);
            }
            finally { inFrame = inEndOfFrame = false; }
            FrameEnded?.Invoke();
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;

        /// <summary>For tests: destroys every object (DontDestroyOnLoad ones too) without calling scripts, clears the
        /// registered scenes, coroutines, invokes, pending loads and input, resets Time (time 0, frame 0, timeScale 1) and
        /// Application.loadedLevelName (""), forgets loaded Resources, and has PlayerPrefs read its file again on next use.
        /// FrameEnded subscribers stay.</summary>
        public static void Reset()
        {
            foreach (var r in roots) foreach (var g in Subtree(r)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var c in coroutines) c.finished = c.stopped = true;
            roots.Clear(); byName.Clear(); behaviours.Clear(); animations.Clear(); audioSources.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); pendingLoads.Clear(); scenes.Clear();
            heldWakes = null;
            inputQueue.Clear(); pointed = null; mousePosition = default;
            pointerHeld = pointerDown = pointerUp = backKey = releasedLastFrame = false;
            time = realtime = 0; deltaTime = unscaledDeltaTime = 0; frame = 0; Time.timeScale = 1;
            Application.loadedLevelName = "";
            Resources.cache.Clear();
            PlayerPrefs.Unload();
        }

        // ---- scenes ----

        internal static void LoadLevel(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var r in roots.ToArray()) if (!r.keepOnLoad) DestroyNow(r);
            Application.loadedLevelName = name;
            var outer = heldWakes;
            var held = heldWakes = new List<MonoBehaviour>();
            try { build(); }
            finally { heldWakes = outer; }
            foreach (var b in held) if (!b.destroyed && b.go.activeInHierarchy) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (heldWakes != null) heldWakes.Add(b);
            else b.WakeAndEnable();
        }

        // ---- objects ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            else if (c is Animation a) animations.Add(a);
            else if (c is AudioSource s) audioSources.Add(s);
        }

        internal static void Index(GameObject g)
        {
            if (g.name == null) return;
            if (!byName.TryGetValue(g.name, out var list)) byName[g.name] = list = new List<GameObject>();
            list.Add(g);
        }
        internal static void Unindex(GameObject g)
        {
            if (g.name != null && byName.TryGetValue(g.name, out var list)) list.Remove(g);
        }
        internal static List<GameObject> Named(string name) => byName.TryGetValue(name, out var list) ? list : new List<GameObject>();

        internal static Transform NewChild(Transform parent, string name) => new GameObject(name, parent, true).transform;

        /// <summary>The object and everything under it, depth first.</summary>
        internal static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject>();
            void Walk(GameObject o) { list.Add(o); foreach (var c in o.transform.children) Walk(c.go); }
            Walk(g);
            return list;
        }
        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray())
                if (!r.destroyed)
                    foreach (var g in Subtree(r)) yield return g;
        }

        internal static List<(GameObject g, bool was)> ActiveStates(GameObject root) => Subtree(root).ConvertAll(g => (g, g.activeInHierarchy));

        // Wakes/enables scripts on objects that became active, disables (and stops the coroutines of) those that became inactive.
        internal static void ApplyActivation(List<(GameObject g, bool was)> before)
        {
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (now == was || g.destroyed) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (now) Wake(b);
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, b.Methods.OnDisable);
                        StopAll(b);
                    }
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var all = Subtree(g);
                foreach (var x in all) foreach (var c in x.components.ToArray()) DestroyComponent(c);
                foreach (var x in all) { Unindex(x); x.destroyed = true; }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                else roots.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && b.go.activeInHierarchy) Call(b, b.Methods.OnDisable);
                if (b.awoken) Call(b, b.Methods.OnDestroy);
                StopAll(b);
                invokes.RemoveAll(i => i.target == b);
            }
            c.destroyed = true;
        }

        // ---- calling scripts ----

        /// <summary>Calls a script's method; an exception is printed like Unity does and swallowed.</summary>
        internal static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message);
            for (var inner = e.InnerException; inner != null; inner = inner.InnerException)
                Console.Out.WriteLine(" ---> " + inner.GetType().Name + ": " + inner.Message);
            int shown = 0;
            foreach (var line in (e.StackTrace ?? "").Split('\n'))
                if (shown < 3 && line.Trim().Length > 0 && !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
                {
                    Console.Out.WriteLine(line.TrimEnd());
                    shown++;
                }
        }

        internal static void SendMessage(GameObject g, string methodName, bool hasArg, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!g.destroyed && g.activeInHierarchy) // as in Unity, inactive objects get no messages
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    MethodInfo pick = null;
                    bool any = false;
                    foreach (var m in ScriptMethods.All(b.GetType(), methodName))
                    {
                        any = true;
                        var ps = m.GetParameters();
                        if (hasArg && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
                    }
                    if (pick == null) pick = ScriptMethods.Find(b.GetType(), methodName, 0);
                    if (!any) continue;
                    received = true;
                    if (pick == null) { Debug.LogError("Failed to call function " + methodName + " of class " + b.GetType().Name); continue; }
                    Call(b, pick, pick.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.finished) return;
            c.lastStepFrame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.finished) return; // stopped during its own step
            if (!more) { Finish(c); return; }
            object y = c.waitingFor = c.routine.Current;
            switch (y)
            {
                case WaitForSeconds w: c.resumeAt = time + w.seconds; break;
                case WaitForEndOfFrame _: c.endOfFrame = inFrame && !inEndOfFrame ? frame : frame + 1; break;
                case IEnumerator nested:
                    var child = StartCoroutine(c.owner, nested, null);
                    c.waitingFor = child;
                    if (child != null && !child.finished) child.waiters.Add(c);
                    break;
                case Coroutine inner: if (!inner.finished) inner.waiters.Add(c); break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
            foreach (var w in c.waiters) if (!w.finished && w.waitingFor == c) Step(w);
        }

        internal static void Stop(Coroutine c)
        {
            c.finished = c.stopped = true;
            coroutines.Remove(c);
        }

        static void StopAll(MonoBehaviour b)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == b) Stop(c);
        }
    }
}
