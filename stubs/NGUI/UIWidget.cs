// Stand-in for NGUI's UIWidget: holds size, colour, depth and texture. With keepAspectRatio set, changing one side
// changes the other by the ratio the widget had while it was free (or that MakePixelPerfect gave it); onChange
// is called when the size changes.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    public delegate void OnDimensionsChanged();

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public OnDimensionsChanged onChange;

    int mWidth = 100;
    int mHeight = 100;
    float mAspect = 1f;
    Color mColor = Color.white;
    Texture mTexture;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public int depth { get; set; }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, keepAspectRatio == AspectRatioSource.BasedOnWidth ? Round(value / mAspect) : mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(keepAspectRatio == AspectRatioSource.BasedOnHeight ? Round(value * mAspect) : mWidth, value); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    // Sizes the widget to its texture's pixels.
    public virtual void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex == null || tex.width <= 0 || tex.height <= 0)
            return;
        mAspect = (float)tex.width / tex.height;
        SetDimensions(tex.width, tex.height);
    }

    void SetDimensions(int w, int h)
    {
        if (w == mWidth && h == mHeight)
            return;
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.Free && h != 0)
            mAspect = (float)w / h;
        if (onChange != null)
            onChange();
    }

    static int Round(float f)
    {
        return (int)System.Math.Round(f);
    }
}
