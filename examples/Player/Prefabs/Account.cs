// The prefabs of the area Account (the jobs of shared/JOBS.md that open them).
using UnityEngine;

public static partial class PrefabList
{
    private static void AccountPrefabs()
    {
        // A10: the profile MainView.ShowUserView opens (MainView.cs:396) is drawn by its UserInfoView (UserInfoView.cs:272).
        Engine.AddPrefab("Prefab/UI/User/UserInformation", p => p.AddComponent<UserInfoView>());
        // A11: the edit panel UserInfoView.EditView opens (UserInfoView.cs:359) is run by its EditInfoView (UserInfoView.cs:9).
        Engine.AddPrefab("Prefab/UI/User/EditInformation", p => p.AddComponent<EditInfoView>());
        // A12: the settings MainView.OpenSysConfig opens (MainView.cs:298); SettingsManager's buttons are its fields.
        Engine.AddPrefab("Prefab/UI/Settings/Settings", p => p.AddComponent<SettingsManager>());
    }
}
