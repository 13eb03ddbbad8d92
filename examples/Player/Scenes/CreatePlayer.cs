// The scene "CreatePlayer": role, outfit, skin and birthday of a new player; UICreateGameObject.SavePlayer registers it.
using UnityEngine;

public static partial class SceneList
{
    private static void CreatePlayerScene()
    {
        // The nickname input, which the save button passes to UICreateGameObject.SavePlayer.
        Engine.Root("UI Root").transform.Find("NickName").gameObject.AddComponent<UIInput>();
        // The saved scene held a role 1..3: with the default 0, GetInitAllDress answers null and Start fails.
        Engine.Root("CreatePlayerInfo").AddComponent<CreatePlayerInfo>().RoleId = 1;
        Engine.Root("UICreateGameObject").AddComponent<UICreateGameObject>();
        GameObject attire = Engine.Root("AttireButtons");
        // Its category buttons are toggles named by RuleRoleDressType.DressId 2..9 (AttireButtons parses the names).
        for (int id = 2; id <= 9; id++) attire.transform.Find(id.ToString()).gameObject.AddComponent<UIToggle>();
        attire.AddComponent<AttireButtons>();
        GameObject skin = Engine.Root("SkinAspecter");
        // Its skin buttons are named by the skin number 01..08 (fs = "FS0" + name; CharaterHelper.FaceColor 1..8).
        for (int n = 1; n <= 8; n++) skin.transform.Find("0" + n).gameObject.AddComponent<UISprite>();
        skin.AddComponent<SkinAspecter>();
        GameObject birthday = Engine.Root("Birthday");
        // The month and day labels showed Birthday's starting date, January 1 (y = r = 1).
        birthday.transform.Find("Main/Input/Input_yue/Label_yue").gameObject.AddComponent<UILabel>().text = "1";
        birthday.transform.Find("Main/Input/Input_ri/Label_ri").gameObject.AddComponent<UILabel>().text = "1";
        birthday.AddComponent<Birthday>();
        Engine.Root("Player");
    }
}
