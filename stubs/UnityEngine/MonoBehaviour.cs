// Stand-in for the Unity engine: MonoBehaviour, the base of every script: coroutines, Invoke timers, print.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state, kept by Engine.
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);

        /// <summary>Starts the coroutine method of this name (private too) with no or one argument.</summary>
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Messages.Call(this, methodName, value, false);
            return result is IEnumerator routine ? Scheduler.Start(this, routine, methodName) : null;
        }

        /// <summary>Stops the coroutines started with StartCoroutine(methodName).</summary>
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, methodName);

        public void StopAllCoroutines() => Scheduler.Stop(this, null);

        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);

        public bool IsInvoking() => Scheduler.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
