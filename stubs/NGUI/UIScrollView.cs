// Stand-in for NGUI's UIScrollView: Scroll, or a drag on a UIDragScrollView in it, moves the content up or down
// (the stand-in's scroll views are vertical) and ResetPosition moves it back to where it started, the view's panel
// clipping the opposite way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;
    float mScrolled;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
                mPanel = GetComponent<UIPanel>();
            if (mPanel == null)
                mPanel = gameObject.AddComponent<UIPanel>();
            return mPanel;
        }
    }

    public void Scroll(float delta)
    {
        Move(delta);
    }

    public void ResetPosition()
    {
        Move(-mScrolled);
    }

    void Move(float dy)
    {
        mScrolled += dy;
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y + dy, pos.z);
        Vector2 clip = panel.clipOffset;
        panel.clipOffset = new Vector2(clip.x, clip.y - dy);
    }
}
