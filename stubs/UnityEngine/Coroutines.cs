// Stand-in for the Unity engine: coroutines and Invoke timers, stepped by the frame driver (Engine.Frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: what it waits for and when it may go on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine waitingParent;
        // The wait: until frame number resumeFrame (and time resumeTime) in the coroutine phase,
        // at the end of frame resumeFrame, or until the WWW/AsyncOperation/child is done.
        internal int resumeFrame;
        internal float resumeTime;
        internal bool atEndOfFrame;
        internal object waitFor;
    }

    internal static class Scheduler
    {
        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float repeatRate;
            public bool cancelled;
        }

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();

        internal static void Clear()
        {
            coroutines.Clear();
            invocations.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.Log($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.done) return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.routine.Current;
                co.waitFor = null;
                co.atEndOfFrame = false;
                co.resumeFrame = Time.frameCount + 1;
                co.resumeTime = 0f;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.resumeTime = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.atEndOfFrame = true;
                        co.resumeFrame = Engine.BeforeEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                        return;
                    case WWW _:
                    case AsyncOperation _:
                        co.waitFor = y;
                        return;
                    case Coroutine child:
                        if (!child.done)
                        {
                            co.waitFor = child;
                            child.waitingParent = co;
                        }
                        return;
                    case IEnumerator nested:
                        var sub = new Coroutine { owner = co.owner, routine = nested };
                        coroutines.Add(sub);
                        Step(sub);
                        if (sub.done) continue;
                        co.waitFor = sub;
                        sub.waitingParent = co;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine parent = co.waitingParent;
            if (parent != null && Alive(parent) && parent.waitFor == co)
            {
                parent.waitFor = null;
                Step(parent);
            }
        }

        private static bool Alive(Coroutine co) =>
            !co.done && !co.owner.destroyed && co.owner.gameObject != null && co.owner.gameObject.activeInHierarchy;

        /// <summary>The coroutine phase of a frame (after Update), or its end (after LateUpdate).</summary>
        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!Alive(co))
                {
                    co.done = true;
                    continue;
                }
                if (co.atEndOfFrame != endOfFrame || co.resumeFrame > Time.frameCount) continue;
                bool ready = co.waitFor switch
                {
                    null => Time.time >= co.resumeTime,
                    WWW w => w.isDone,
                    AsyncOperation op => op.isDone,
                    _ => false,
                };
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { owner = owner, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (Invocation i in invocations)
                if (i.owner == (object)owner && (methodName == null || i.methodName == methodName)) i.cancelled = true;
            invocations.RemoveAll(i => i.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName) =>
            invocations.Exists(i => !i.cancelled && i.owner == (object)owner && (methodName == null || i.methodName == methodName));

        /// <summary>Calls every Invoke that has come due (a repeating one goes on at its rate).</summary>
        internal static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.cancelled || i.due > Time.time) continue;
                if (i.owner.destroyed)
                {
                    i.cancelled = true;
                    continue;
                }
                if (i.repeatRate > 0f) i.due += i.repeatRate;
                else i.cancelled = true;
                Messages.Call(i.owner, i.methodName, null, false);
            }
            invocations.RemoveAll(i => i.cancelled);
        }
    }
}
