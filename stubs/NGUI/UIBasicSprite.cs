// Stand-in for NGUI's UIBasicSprite: the base of the sprite widgets; holds fill amount and flip.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
    }

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    }

    public Flip flip { get; set; }
}
