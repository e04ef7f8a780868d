// Stands in for the Unity engine's coroutine scheduler and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        public enum Phase { Normal, Fixed, EndOfFrame }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static int tick;

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            lock (Host.Lock)
            {
                running.Add(co);
                Step(co);
            }
            return co;
        }

        static void Step(Coroutine co)
        {
            co.stepFrame = Time.frameCount;
            co.stepTick = tick;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                co.wait = y;
                var seconds = y as WaitForSeconds;
                if (seconds != null) co.resumeAt = Time.time + seconds.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed && Time.frameCount > co.stepFrame;
            if (phase != Phase.Normal || Time.frameCount <= co.stepFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            var custom = w as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            var other = w as Coroutine;
            if (other != null) return other.done;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        public static void Resume(Phase phase)
        {
            tick++;
            foreach (var co in running.ToArray())
            {
                if (co.done || co.stepTick == tick) continue;
                if (co.owner.destroyed) { Finish(co); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        public static void Stop(MonoBehaviour owner, object which)
        {
            lock (Host.Lock)
            {
                foreach (var co in running.Where(c => c.owner == owner).ToArray())
                {
                    bool match = which is Coroutine ? co == (Coroutine)which
                        : which is string ? co.methodName == (string)which
                        : ReferenceEquals(co.routine, which);
                    if (match) Finish(co);
                }
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            lock (Host.Lock)
                foreach (var co in running.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Finish(co);
        }

        public static void Clear() { running.Clear(); }
    }

    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        static readonly List<Entry> entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            lock (Host.Lock) entries.Add(new Entry { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            lock (Host.Lock) entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            lock (Host.Lock) return entries.Any(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        public static void Run()
        {
            foreach (var e in entries.Where(x => x.due <= Time.time).OrderBy(x => x.due).ToArray())
            {
                if (!entries.Contains(e)) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                if (e.rate > 0f) e.due += e.rate; else entries.Remove(e);
                var m = Lifecycle.FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                Lifecycle.Invoke(e.owner, m, null);
            }
        }

        public static void Clear() { entries.Clear(); }
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
        internal int stepFrame, stepTick;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        /// <summary>
        /// In this stub the wait is counted from construction, and setting waitTime afterwards
        /// changes nothing. Unity starts counting at the first keepWaiting check, using waitTime as
        /// it stands then.
        /// </summary>
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen = () => true;
        internal float progressValue;
        internal bool requested;
        public bool isDone { get { return doneWhen(); } }
        public float progress { get { return isDone ? 1f : progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// This is a plain event here, so a handler added after RaiseCompleted has run is never
        /// called. Unity calls a handler registered after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void RaiseCompleted() { completed?.Invoke(this); }
    }
}
