// The prefabs of the area Account (those its jobs open).
using UnityEngine;

public static partial class PrefabList
{
    private static void AccountPrefabs()
    {
        // The profile MainView.ShowUserView opens is drawn by its UserInfoView.
        Engine.AddPrefab("Prefab/UI/User/UserInformation", p => p.AddComponent<UserInfoView>());
        // The edit panel UserInfoView.EditView opens is run by its EditInfoView.
        Engine.AddPrefab("Prefab/UI/User/EditInformation", p => p.AddComponent<EditInfoView>());
        // The settings MainView.OpenSysConfig opens; SettingsManager's buttons are its fields.
        Engine.AddPrefab("Prefab/UI/Settings/Settings", p => p.AddComponent<SettingsManager>());
    }
}
