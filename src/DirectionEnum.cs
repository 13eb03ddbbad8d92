/// <summary>
/// The way a walking figure faces. Null means no direction has been set yet.
/// </summary>
public enum DirectionEnum
{
    Null,
    Up,
    Down,
    Left,
    Right
}
