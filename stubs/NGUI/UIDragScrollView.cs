// Stand-in for NGUI's UIDragScrollView: a drag on its object moves the scroll view it sits in.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        UIScrollView scrollView = gameObject.FindInParent<UIScrollView>();
        if (scrollView != null)
            scrollView.Scroll(delta.y);
    }
}
