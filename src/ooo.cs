/// <summary>
/// Declares no members; implementing types take on no obligations.
/// </summary>
public interface ooo
{
}
