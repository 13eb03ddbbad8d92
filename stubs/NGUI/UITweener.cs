// Stand-in for NGUI's UITweener: a tween starts when it is added (or enabled), moves its value from its start to
// its end over duration seconds of the frame clock, eased by method, then disables itself and runs its finished
// handlers.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
        BounceIn,
    }

    public enum Style
    {
        Once,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;

    readonly List<EventDelegate> mOnFinished = new List<EventDelegate>();
    float mFactor;

    public void AddOnFinished(EventDelegate del)
    {
        mOnFinished.Add(del);
    }

    void Update()
    {
        mFactor = duration > 0f ? mFactor + Time.deltaTime / duration : 1f;
        if (mFactor < 1f)
        {
            OnUpdate(Ease(mFactor));
            return;
        }
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
        EventDelegate.Execute(mOnFinished);
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseOut:
                return (float)System.Math.Sin(t * System.Math.PI / 2);
            case Method.BounceIn:
                return 1f - BounceOut(1f - t);
            default:
                return t;
        }
    }

    // Falls to 1 and bounces three times, each bounce smaller.
    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
            return 7.5625f * t * t;
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    // factor: 0 at the start, 1 at the end (eased).
    protected abstract void OnUpdate(float factor);
}
