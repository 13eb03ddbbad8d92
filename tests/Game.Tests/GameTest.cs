// The base of the tests that run the game: the engine is one static world, so tests run one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine world, the game's statics as they were at start, a server stand-in of its own that
/// the game's settings point at, and the host's scene and prefab lists.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.Server Server = GameServer.Server.Start(0);

    protected GameTest()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in GameStatics)
        {
            s.Key.SetValue(null, s.Value);
            (s.Value as IDictionary)?.Clear();
        }
        Engine.Account = "demo1";
        Program.UseServer(Server.ApiUrl);
        SceneList.Register();
        PrefabList.Register();
    }

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
    }

    /// <summary>The game's static fields (singletons, UIStatus, GlobalVariable, ...) before any test ran.</summary>
    private static readonly Dictionary<FieldInfo, object> GameStatics = typeof(UserData).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    protected GameServer.GameState State => Server.State;
    protected static Player P => UserData.Instance().OwnerInfo.Player;
    protected static SceneSingleInstance SSI => SceneSingleInstance.GetInstance();

    /// <summary>Starts the game as a player does: the boot scene, then Start (version check, channel sign-in as the account).</summary>
    protected static void Boot(string account = "demo1")
    {
        Engine.Account = account;
        Engine.LoadScene(0);
    }

    /// <summary>Makes the account known to the server, as a player registered there before: nickname = account, role 1
    /// in its starting outfit, born 1 January.</summary>
    protected void Register(string account)
    {
        if (State.FindByCode(account) == null)
            State.Register(account, account, 1, "1_1", "FS003", RuleData.GetInstance().GetInitAllDress(1).Select(d => d.DressCode));
    }

    /// <summary>Boots to World signed in as the account (registered on the server first if it is not known).</summary>
    protected void SignIn(string account = "demo1")
    {
        Register(account);
        Boot(account);
        Assert.True(RunUntil(() => Application.loadedLevelName == "World"), "not in World");
        Settle();
    }

    /// <summary>The OK button of the confirm dialog on screen.</summary>
    protected const string Ok = "UI Root/AlertView/AlertConfirm/okBtn";

    /// <summary>Signs in to World as a player who has had the tutorial (PlayerPrefs "Teach" = 1).</summary>
    protected void Enter(string account = "demo1")
    {
        PlayerPrefs.SetInt("Teach", 1);
        SignIn(account);
    }

    /// <summary>Runs frames until done() (at most the seconds of the frame clock, longer while a request is in flight).</summary>
    protected static bool RunUntil(Func<bool> done, float seconds = 60) => Engine.RunUntil(done, seconds);

    /// <summary>Runs frames until no request or load is pending, and a few more (as the host does between commands).</summary>
    protected static void Settle() => Program.Settle();

    /// <summary>What the end of the cloud transition does (Loading.LoadScene, an animation event): loads SSI.SceneName.</summary>
    protected static void EndTransition()
    {
        Application.LoadLevelAsync(SSI.SceneName);
        Settle();
    }

    /// <summary>An active object by name, or by "root/child/..." path (below a blank root a missing child is made blank).</summary>
    protected static GameObject Find(string path) => GameObject.Find(path);

    /// <summary>The text of the floating alert on screen, or null.</summary>
    protected static string FloatAlert => Find("FloatAlertView")?.transform.Find("AlertDialogBack/AlertDialog_Label").GetComponent<UILabel>().text;

    /// <summary>How many successful requests of the action's method the server has had from the player.</summary>
    protected int Requests(string account, string action, int method) =>
        State.Count(State.FindByCode(account), action.ToLowerInvariant() + "_" + method);
}
