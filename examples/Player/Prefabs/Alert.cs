// The prefabs that every area's jobs open: the alert dialogs of AlertHelper.
using UnityEngine;

public static partial class PrefabList
{
    private static void AlertPrefabs()
    {
        // Every message or question: AlertHelper.ShowAlert writes the text only
        // into the label named alertText; the confirm's buttons are AlertConfirm/okBtn and
        // AlertConfirm/cancelBtn.
        void Text(GameObject p) => p.transform.Find("alertText").gameObject.AddComponent<UILabel>();
        Engine.AddPrefab("Prefab/UI/Alert", Text);
        Engine.AddPrefab("Prefab/UI/AlertConfirm", p =>
        {
            Text(p);
            p.transform.Find("AlertConfirm/okBtn");
            p.transform.Find("AlertConfirm/cancelBtn");
        });
    }
}
