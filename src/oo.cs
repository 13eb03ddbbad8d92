/// <summary>
/// An interface with no members; implementing it requires nothing more.
/// </summary>
public interface oo
{
}
