// Stand-in for the Unity engine: MonoBehaviour messages (found by name, cached per type), coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal bool started;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        // The method NAME of this type or its bases (private ones too) taking `args` parameters (-1: 0 or 1).
        internal static MethodInfo Find(Type type, string name, int args)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, args), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = mi.GetParameters().Length;
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && (n == args || (args < 0 && n <= 1))) { m = mi; if (n == 1) break; }
                    }
                return methods[(type, name, args)] = m;
            }
        }

        // Calls the message if this behaviour has it; an IEnumerator result runs as a coroutine. Exceptions are logged.
        internal bool Message(string name, object arg = null, bool oneArg = false)
        {
            var m = Find(GetType(), name, oneArg ? -1 : 0);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                // Any message returning IEnumerator runs as a coroutine here; Unity allows that
                // only for some messages such as Start, not for Awake or OnEnable.
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
            return true;
        }

        internal override void OnActivate()
        {
            if (!awoken) { awoken = true; Message("Awake"); }
            if (enabledRaw && !destroyed && gameObject.activeInHierarchy) Message("OnEnable");
        }
        internal override void OnDeactivate()
        {
            if (awoken && enabledRaw) Message("OnDisable");
            StopAllCoroutines();
        }
        internal override void Enabled() => Message("OnEnable");
        internal override void Disabled() => Message("OnDisable");
        internal void Destroyed()
        {
            StopAllCoroutines();
            invokes.RemoveAll(i => i.owner == this);
            if (awoken) Message("OnDestroy");
            live.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Coroutine.running.Add(c);
            c.Resume();
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Coroutine.running.ToArray()) if (c.owner == this && c.routine == routine) c.Stop(); }
        // Stops only coroutines started by name, and the code starts none by name: nothing to stop.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { foreach (var c in Coroutine.running.ToArray()) if (c.owner == this) c.Stop(); }

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        /// <summary>
        /// When due, a method this behaviour lacks is skipped silently, where Unity logs an error
        /// that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });
        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
                if (i.due <= Time.time && invokes.Remove(i) && !i.owner.destroyed) i.owner.Message(i.method);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Coroutine waiter, child;
        internal object waitFor;
        internal float until;
        internal int frame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Stop()
        {
            if (done) return;
            done = true;
            running.Remove(this);
            child?.Stop();
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Resume()
        {
            if (done) return;
            waitFor = null; child = null; frame = Time.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (done) return;
            if (!more) { Stop(); if (waiter != null && waiter.waitFor == this) waiter.Resume(); return; }
            var y = routine.Current;
            switch (y)
            {
                case WaitForSeconds s: until = Time.time + s.seconds; break;
                case IEnumerator e:
                    var c = owner.StartCoroutine(e);
                    if (c == null) return;
                    child = c; y = c; break;
            }
            waitFor = y;
            if (y is Coroutine cc) { if (cc.done) waitFor = null; else cc.waiter = this; }
        }

        // Whether the coroutine may go on in this frame's coroutine step (a waited-for coroutine resumes it when it ends).
        internal bool Ready()
        {
            if (frame == Time.frameCount) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time >= until;
                case Coroutine _: return false;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Only 0 or 1, where Unity reports the progress in between.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        internal void Finish() => isDone = true;
    }
}
