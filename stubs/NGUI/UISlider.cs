// Stand-in for NGUI's UISlider: a progress bar the player can drag (there is no dragging here).
public class UISlider : UIProgressBar
{
}
