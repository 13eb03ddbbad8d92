/// <summary>
/// The three camera stops of the main screen.
/// </summary>
public enum MainPosition
{
    left,
    middle,
    right
}
