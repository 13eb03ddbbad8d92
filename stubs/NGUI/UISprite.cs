// Stand-in for NGUI's UISprite: holds the name of the atlas sprite it shows (the atlases are not here).
public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}
