// Stand-in for NGUI's UITexture: a widget showing its mainTexture.
public class UITexture : UIBasicSprite
{
}
