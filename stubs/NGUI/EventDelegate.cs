// Stand-in for NGUI's EventDelegate: a handler held as a callback, or as a target script and a method name that
// is found and called by reflection (non-public methods too, as the game names private ones).
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // By index: a handler may add to or clear the list it was called from.
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null)
                del.Execute();
        }
    }

    // Runs the handler unless the script it belongs to has been destroyed.
    void Execute()
    {
        if (mCallback != null)
        {
            if (!(mCallback.Target is Object) || (Object)mCallback.Target != null)
                mCallback();
            return;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
            return;
        MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
        if (method == null)
        {
            Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
            return;
        }
        ParameterInfo[] pars = method.GetParameters();
        object[] args = new object[pars.Length];
        for (int i = 0; i < pars.Length; i++)
            args[i] = pars[i].ParameterType.IsValueType ? System.Activator.CreateInstance(pars[i].ParameterType) : null;
        try
        {
            method.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    static MethodInfo FindMethod(System.Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name)
                    return method;
            }
        }
        return null;
    }
}
