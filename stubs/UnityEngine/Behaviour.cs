// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. Behaviour, MonoBehaviour (lifecycle, coroutines, Invoke), yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (value == enabledValue) return; enabledValue = value; EnabledChanged(value); }
        }
        internal virtual void EnabledChanged(bool now) { }
    }

    /// <summary>The project's scripts. Awake when attached to (or first activated on) an active object, Start before the first
    /// Update, Update and LateUpdate each frame while enabled and active; OnEnable/OnDisable/OnDestroy when a script defines them.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal ScriptMethods Methods => ScriptMethods.For(GetType());

        internal void WakeAndEnable()
        {
            if (!awoken) { awoken = true; Engine.Call(this, Methods.Awake); }
            if (enabled && !destroyed && go.activeInHierarchy) Engine.Call(this, Methods.OnEnable);
        }
        internal override void EnabledChanged(bool now)
        {
            if (awoken && !destroyed && go.activeInHierarchy) Engine.Call(this, now ? Methods.OnEnable : Methods.OnDisable);
        }

        /// <summary>Runs the first step now; the rest as the yields allow (see Engine).</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartByName(methodName, false, null);
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, true, value);

        Coroutine StartByName(string methodName, bool hasArg, object value)
        {
            MethodInfo m = (hasArg ? ScriptMethods.Find(GetType(), methodName, 1) : null) ?? ScriptMethods.Find(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops the coroutines of this script started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.ToArray()) if (c.owner == this && c.methodName == methodName) Engine.Stop(c);
        }
        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.ToArray()) if (c.owner == this) Engine.Stop(c);
        }

        /// <summary>Calls the method (any visibility, no parameters) after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = ScriptMethods.Find(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = m, at = Engine.time + time });
        }
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method.Name == methodName);
    }

    // The lifecycle methods a script type defines, found once by reflection (any visibility, base classes too).
    internal sealed class ScriptMethods
    {
        public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy;
        static readonly Dictionary<Type, ScriptMethods> cache = new Dictionary<Type, ScriptMethods>();

        public static ScriptMethods For(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            return cache[t] = new ScriptMethods
            {
                Awake = Find(t, "Awake", 0), Start = Find(t, "Start", 0), Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
                OnEnable = Find(t, "OnEnable", 0), OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
            };
        }

        public static MethodInfo Find(Type t, string name, int parameterCount)
        {
            foreach (var m in All(t, name)) if (m.GetParameters().Length == parameterCount) return m;
            return null;
        }

        public static IEnumerable<MethodInfo> All(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) yield return m;
        }
    }

    public class YieldInstruction { }

    /// <summary>Resumes once Time.time (scaled) has moved on by that many seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes at the end of the current frame (after LateUpdate and the animation advance).</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingFor;            // the last value yielded
        internal double resumeAt;              // for WaitForSeconds
        internal int endOfFrame, lastStepFrame;
        internal bool finished, stopped;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    /// <summary>Application.LoadLevelAsync's operation: done once the level has loaded (at the start of the next frame).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        public float progress => done ? 1 : 0;
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
