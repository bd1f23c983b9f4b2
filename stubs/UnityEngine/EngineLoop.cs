// Stand-in for the Unity engine (not rebuilt): the engine loop (frames, Start/Update messages, coroutines, Invoke,
// scene switches, deferred destruction), Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        /// <summary>
        /// Each Step advances time by exactly this many seconds. Unity measures the real time that
        /// has passed.
        /// </summary>
        public static float FrameTime { get; set; } = 0.02f;
        public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();
        public static List<string> SceneOrder { get; } = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static string pendingLevel;
        internal static bool pendingAdditive;
        internal static AsyncOperation pendingOp;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Input.NextFrame();

            foreach (var b in pendingStarts.ToList())
            {
                if (!b) { pendingStarts.Remove(b); continue; }
                if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                pendingStarts.Remove(b);
                b.started = true;
                Messages.Call(b, "Start", null, out var r);
                if (r is IEnumerator e && b is MonoBehaviour mb) StartRoutine(mb, e, "Start");
            }
            // FixedUpdate runs once per Step, whatever FrameTime is. Unity runs it zero or more
            // times a frame to keep a fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunRoutines(false);
            foreach (var i in invokes.ToList())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (!i.owner) invokes.Remove(i);
                else if (!Messages.Call(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            Broadcast("LateUpdate");
            RunRoutines(true);
            if (pendingLevel != null) SwitchScene();
            foreach (var d in timedDestroys.Where(d => d.Key <= Time.time).ToList()) { timedDestroys.Remove(d); Object.Destroy(d.Value); }
            while (pendingDestroys.Count > 0)
            {
                var o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (o) o.DestroyNow();
            }
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Step(); }
            return cond();
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            foreach (var a in assets) a.destroyed = true;
            objects.Clear(); assets.Clear(); pendingDestroys.Clear(); timedDestroys.Clear(); pendingStarts.Clear();
            coroutines.Clear(); invokes.Clear(); Scenes.Clear(); SceneOrder.Clear();
            pendingLevel = null; pendingOp = null;
            FrameTime = 0.02f;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Application.Reset(); Resources.Reset(); Social.Reset();
            Random.rng = new System.Random(0); // a run after Reset repeats itself
        }

        static void Broadcast(string message)
        {
            foreach (var go in objects.ToList())
                if (go && go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is Behaviour b && b && b.started && b.enabled && go.activeInHierarchy) Messages.Call(b, message);
        }

        internal static void RequestLoad(string name, bool additive, AsyncOperation op)
        {
            pendingLevel = name; pendingAdditive = additive; pendingOp = op;
        }
        static void SwitchScene()
        {
            var name = pendingLevel; var op = pendingOp;
            pendingLevel = null; pendingOp = null;
            if (!pendingAdditive)
                foreach (var go in objects.ToList())
                    if (go && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
            if (!SceneOrder.Contains(name)) SceneOrder.Add(name);
            // The level index is the name's place in SceneOrder, and a name not yet listed is
            // appended. Scenes that are not listed in advance are therefore numbered in the order
            // they are first loaded. Unity takes the index from the build settings.
            int index = SceneOrder.IndexOf(name);
            if (!pendingAdditive) { Application.loadedLevelName = name; Application.loadedLevel = index; }
            if (Scenes.TryGetValue(name, out var build)) build();
            if (op != null) { op.isDone = true; op.progress = 1; }
            foreach (var go in objects.ToList())
                if (go && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (mb) Messages.Call(mb, "OnLevelWasLoaded", index);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            c.Advance();
            if (!c.done) coroutines.Add(c);
            return c;
        }
        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.FindAll(match)) c.done = true;
            coroutines.RemoveAll(match);
        }
        static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !c.owner) { coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
                if (c.done) coroutines.Remove(c);
            }
        }
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        float resumeAt;
        int frame;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame == Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW w: return w.isDone;
                default: return true;
            }
        }

        internal void Advance()
        {
            frame = Time.frameCount;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public static partial class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount => frameCount;
        /// <summary>
        /// This is the unscaled time at the start of the frame and does not move within a frame.
        /// Unity reads the real clock at each call.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            timeScale = 1; frameCount = 0;
        }
    }
}
