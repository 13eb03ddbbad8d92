// Stand-in for NGUI's UIRect: the base of widgets and panels; holds the anchor offsets the game sets and finds
// the rect and the UIRoot above it.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public UIRect parent
    {
        get
        {
            Transform up = transform.parent;
            return up != null ? up.gameObject.FindInParent<UIRect>() : null;
        }
    }

    // A blank scene root stands for the designer's "UI Root", which carries the UIRoot.
    public UIRoot root
    {
        get
        {
            UIRoot found = gameObject.FindInParent<UIRoot>();
            return found != null ? found : transform.root.GetComponent<UIRoot>();
        }
    }
}
