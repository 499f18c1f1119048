// Part of the Unity stand-in, not a Unity API: the frame loop over SIMULATED time. The start and the tests call Step
// or Run; each frame runs, in Unity's order, what await posted back, Start, FixedUpdate, Update, Invoke,
// coroutines, tweens, LateUpdate, end-of-frame coroutines and the deferred Destroy calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class FrameRunner
    {
        public const float DeltaTime = 0.02f;

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal IEnumerator root;
            internal string methodName;
            internal Coroutine handle;
            internal bool done;
            internal float resumeAt;
            internal bool endOfFrame;
            internal Routine waitingOn;
            internal int lastFrame;
        }

        private sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
        }

        /// <summary>Brings await continuations back to the frame, and counts running async void methods.</summary>
        private sealed class FrameContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            internal readonly AutoResetEvent signal = new AutoResetEvent(false);
            internal int outstanding;

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue((d, state));
                signal.Set();
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == mainThread)
                {
                    d(state);
                    return;
                }
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public override void OperationStarted() => Interlocked.Increment(ref outstanding);

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref outstanding);
                signal.Set();
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> running = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        private static FrameContext context = new FrameContext();
        private static Thread mainThread = Thread.CurrentThread;

        /// <summary>Everything a script threw (Unity logs and goes on); tests can check it stays empty.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static float Now { get; private set; }
        public static int FrameCount { get; private set; }

        /// <summary>Called once a frame after coroutines, before LateUpdate (the tween engine hooks in here).</summary>
        internal static event Action<float> Tick;

        /// <summary>Called by Reset, for the stand-ins that keep state (tweens, loaded resources, prefs).</summary>
        internal static event Action Resetting;

        /// <summary>Starts a new world: the scene, queues, time and errors are cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Scene.Roots.ToList())
            {
                Kill(root);
            }
            Scene.Roots.Clear();
            pendingStart.Clear();
            running.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Now = 0;
            FrameCount = 0;
            context = new FrameContext();
            Resetting?.Invoke();
            Install();
        }

        private static void Install()
        {
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void Run(float seconds)
        {
            int frames = (int) Math.Round(seconds / DeltaTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Install();
            Now += DeltaTime;
            FrameCount++;
            RunPosted();

            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> batch = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.started)
                    {
                        continue;
                    }
                    if (!mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    mb.started = true;
                    running.Add(mb);
                    LifeCycle.Send(mb, "Start");
                }
            }

            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            ResumeRoutines(false);
            Tick?.Invoke(DeltaTime);
            Broadcast("LateUpdate");
            ResumeRoutines(true);
            RunPosted();

            foreach (var entry in destroyQueue.Where(d => d.at <= Now + 1e-4f).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        /// <summary>Sends OnApplicationQuit to every active script.</summary>
        public static void Quit()
        {
            foreach (GameObject go in Scene.AllObjects().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.enabled)
                    {
                        LifeCycle.Send(mb, "OnApplicationQuit");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            running.RemoveAll(mb => mb.destroyed);
            foreach (MonoBehaviour mb in running.ToList())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled && LifeCycle.Has(mb, message))
                {
                    LifeCycle.Send(mb, message);
                }
            }
        }

        private static void RunPosted()
        {
            Drain();
            // An async void method of the game is waiting for work on a pool thread: wait for it, so that
            // simulated time does not run ahead of it.
            for (int guard = 0; context.outstanding > 0 && guard < 1000; guard++)
            {
                if (context.queue.IsEmpty && !context.signal.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    break;
                }
                Drain();
            }
        }

        private static void Drain()
        {
            while (context.queue.TryDequeue(out var work))
            {
                try
                {
                    work.Item1(work.Item2);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (!pendingStart.Contains(mb))
            {
                pendingStart.Add(mb);
            }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Errors.Add(e.ToString());
            Debug.LogException(e);
        }

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, root = routine, methodName = methodName, handle = new Coroutine() };
            r.handle.routine = r;
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        private static void Advance(Routine r)
        {
            r.lastFrame = FrameCount;
            r.endOfFrame = false;
            r.resumeAt = 0;
            r.waitingOn = null;
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(r);
                    return;
                }
                if (r.done)
                {
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        r.resumeAt = Now + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        r.endOfFrame = true;
                        return;
                    case Coroutine c:
                        if (c.routine != null && !c.routine.done)
                        {
                            r.waitingOn = c.routine;
                            return;
                        }
                        continue;
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        private static void Finish(Routine r)
        {
            r.done = true;
            routines.Remove(r);
        }

        private static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.done)
                {
                    continue;
                }
                if (r.owner.destroyed)
                {
                    Finish(r);
                    continue;
                }
                if (endOfFrame != r.endOfFrame)
                {
                    continue;
                }
                if (!endOfFrame && r.lastFrame == FrameCount)
                {
                    continue;
                }
                if (r.waitingOn != null && !r.waitingOn.done)
                {
                    continue;
                }
                if (r.resumeAt > Now + 1e-4f)
                {
                    continue;
                }
                Advance(r);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c)
        {
            if (c?.routine != null && c.routine.owner == owner)
            {
                Finish(c.routine);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList())
            {
                Finish(r);
            }
        }

        #endregion

        #region Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Now + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.Where(i => i.at <= Now + 1e-4f).ToList())
            {
                if (!invokes.Contains(entry))
                {
                    continue;
                }
                invokes.Remove(entry);
                if (!entry.owner.destroyed)
                {
                    LifeCycle.Send(entry.owner, entry.method);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void DestroyLater(Object obj, float t) => destroyQueue.Add((obj, Now + t));

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive && go.activeInHierarchy)
                    {
                        LifeCycle.Propagate(go, false);
                    }
                    Transform parent = go.transform.parent;
                    if (parent != null)
                    {
                        parent.children.Remove(go.transform);
                    }
                    Scene.Roots.Remove(go);
                    Kill(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        LifeCycle.Deactivate(mb, true);
                        if (mb.awoken)
                        {
                            LifeCycle.Send(mb, "OnDestroy");
                        }
                        CancelInvoke(mb);
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // OnDestroy for each awoken script of the hierarchy, then everything becomes "null".
        private static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && go.IsLive)
                    {
                        LifeCycle.Send(mb, "OnDestroy");
                    }
                    StopAllCoroutines(mb);
                    CancelInvoke(mb);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        #endregion
    }
}
