// The scene "guochang" (a transition, by its name) that FishDrag.gggg loads; nothing calls gggg. No game script belongs
// to the scene, so it has no root objects here.
public static partial class SceneList
{
    private static void GuochangScene()
    {
    }
}
