/// <summary>
/// Declares no members, so implementing it requires no further methods.
/// </summary>
public interface iii
{
}
