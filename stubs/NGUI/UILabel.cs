// Stand-in for NGUI's UILabel: holds its text (null reads back as ""), font size and effect style.
public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline8,
    }

    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize { get; set; }

    public Effect effectStyle { get; set; }
}
