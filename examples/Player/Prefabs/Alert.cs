// The prefabs that every area's jobs open: the alert dialogs of AlertHelper.
using UnityEngine;

public static partial class PrefabList
{
    private static void AlertPrefabs()
    {
        // A2, A14, C2, C7, D7, D8, F2, J4 and every other message or question: AlertHelper.ShowAlert writes the text only
        // into the label named alertText (AlertHelper.cs:46-55); the confirm's buttons are AlertConfirm/okBtn and
        // AlertConfirm/cancelBtn (:58-70).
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
