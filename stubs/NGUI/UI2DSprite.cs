// Stand-in for NGUI's UI2DSprite: holds the Unity sprite it shows.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }
}
