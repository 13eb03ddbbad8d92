/// <summary>
/// The slots a diary page can sit in, from the hidden right stack to the hidden left stack. The
/// order matters: a page moves one slot along by adding or subtracting 1.
/// </summary>
public enum DiaryPos
{
    rightDes,
    rightOut,
    right,
    middle,
    left,
    leftOut,
    leftDes
}
