// Stand-in for the Unity engine: the frame loop the host and tests step, and Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<(Task task, Action done)> pendingTasks = new List<(Task, Action)>();

        public static bool QuitRequested { get; set; }

        internal static void Await(Task task, Action done) { lock (pendingTasks) pendingTasks.Add((task, done)); }

        // One frame: time, finished background work, queued scene loads, Start, FixedUpdate, Update, Invoke,
        // coroutines, end-of-frame Destroy.
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            CompleteTasks();
            foreach (var a in Take(nextFrame)) a();
            foreach (var mb in MonoBehaviour.live.ToArray())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy) { mb.started = true; mb.Message("Start"); }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                Call("FixedUpdate");
                Time.inFixed = false;
            }
            // LateUpdate is never sent in this stub, while Unity calls it on enabled behaviours
            // every frame after Update.
            Call("Update");
            MonoBehaviour.RunInvokes();
            foreach (var c in Coroutine.running.ToArray())
                if (!c.done && c.Ready()) c.Resume();
            foreach (var o in Take(pendingDestroy)) Object.DestroyImmediate(o);
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (done()) return true; Step(); }
            return done();
        }

        // Sends OnApplicationPause(paused) to the behaviours of active objects, as the engine does when the app is paused or resumed.
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in MonoBehaviour.live.ToArray())
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Message("OnApplicationPause", paused, true);
        }

        // Destroys every object and clears scenes, time, coroutines, invokes and loaded bundles.
        public static void Reset()
        {
            foreach (var go in GameObject.all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            GameObject.all.Clear(); MonoBehaviour.live.Clear(); Coroutine.running.Clear(); MonoBehaviour.invokes.Clear();
            pendingDestroy.Clear(); nextFrame.Clear();
            lock (pendingTasks) pendingTasks.Clear();
            AssetBundle.loaded.Clear();
            SceneManagement.SceneManager.ResetScenes();
            Time.ResetTime();
            QuitRequested = false;
        }

        static T[] Take<T>(List<T> list) { var a = list.ToArray(); list.Clear(); return a; }

        static void Call(string message)
        {
            foreach (var mb in MonoBehaviour.live.ToArray())
                if (mb.started && !mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy) mb.Message(message);
        }

        static void CompleteTasks()
        {
            (Task task, Action done)[] pending;
            lock (pendingTasks) pending = pendingTasks.ToArray();
            if (pending.Length == 0) return;
            Task.WaitAny(pending.Select(p => p.task).ToArray(), 50);
            foreach (var p in pending)
                if (p.task.IsCompleted) { lock (pendingTasks) pendingTasks.Remove(p); p.done(); }
        }
    }

    public static class Time
    {
        static float dt, t, realT;
        internal static bool inFixed;
        internal static float fixedTime;
        internal static int frameCount;
        public static float time => inFixed ? fixedTime : t;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        /// <summary>
        /// This clock only moves when Step is called, by the undivided step lengths, while Unity's
        /// realtimeSinceStartup follows wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup => realT;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static void Advance(float d)
        {
            frameCount++; dt = d * timeScale;
            t += dt; realT += d;
        }
        internal static void ResetTime() { dt = t = realT = fixedTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }
}
