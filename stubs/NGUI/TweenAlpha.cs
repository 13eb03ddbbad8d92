// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget colour.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;

    protected override void OnUpdate(float factor)
    {
        if (mWidget == null)
            mWidget = GetComponent<UIWidget>();
        if (mWidget == null)
            return;
        Color c = mWidget.color;
        c.a = from + (to - from) * factor;
        mWidget.color = c;
    }
}
