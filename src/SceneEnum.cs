/// <summary>
/// The scene a wandering figure walks in: the house, the world map or the fishing ground.
/// </summary>
public enum SceneEnum
{
    Home,
    World,
    Fishing
}
