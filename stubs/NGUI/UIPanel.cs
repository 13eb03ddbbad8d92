// Stand-in for NGUI's UIPanel: holds its depth and clip offset (nothing is drawn).
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth { get; set; }

    public Vector2 clipOffset { get; set; }
}
