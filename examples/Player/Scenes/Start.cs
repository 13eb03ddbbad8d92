// The scene "Start": version check and channel sign-in (Login, Login2, GamePay), then AsyncLoading to World or CreatePlayer.
using UnityEngine;

public static partial class SceneList
{
    private static void StartScene()
    {
        Engine.Root("UI Root").AddComponent<Login>();
        Engine.Root("Login2").AddComponent<Login2>();
        // The channel SDK answers the object "GamePay" by name. SoundManager sits on it: its cancelappquit(string) and
        // OnKeyDown(string) are device replies like GamePay's, and its DontDestroyOnLoad keeps GamePay (replies, heartbeat) in later scenes.
        GameObject gamePay = Engine.Root("GamePay");
        gamePay.AddComponent<GamePay>();
        gamePay.AddComponent<SoundManager>();
        Engine.Root("AsyncLoading").AddComponent<AsyncLoading>();
        Engine.Root("Login_Background");
        Engine.Root("Player");
    }
}
