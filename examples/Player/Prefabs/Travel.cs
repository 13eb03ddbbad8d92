// The prefabs of the area Travel (the jobs of shared/JOBS.md that open them), and the placeholder of their missing art.
using System.Linq;
using UnityEngine;

public static partial class PrefabList
{
    private static void TravelPrefabs()
    {
        // The missing art's placeholder: the building sheet (BuildResource) holds a blank sprite named after each build code
        // of the rule data, as the map shop's tiles look a build's icon up by its code (TravelManager.cs:564).
        Engine.AddSheet("JalsaTro_Material/Buildings", () => RuleData.GetInstance().GetBuilds().Select(b => b.BuildCode));
        // I5, the gifts of a map: a slot per prestige level of RuleMapLevel (three a map), as no more gifts are shown than
        // there are slots (TravelManager.cs:622); a slot's tip and its claim mark are hidden until its status shows one (:632, :637).
        Engine.AddPrefab("Prefab/UI/Travel/MapGift", gift =>
        {
            for (int i = 0; i < 3; i++)
            {
                Transform slot = gift.transform.Find("main/Container/Slot" + i);
                slot.Find("Tip").gameObject.SetActive(false);
                slot.Find("Des").gameObject.SetActive(false);
            }
        });
        // I6, a row of the map shop's outfits: four cells (TravelManager.cs:475), each with its selection mark, hidden, as
        // child 0 (:484).
        Engine.AddPrefab("Prefab/UI/Travel/ClothesLine", row =>
        {
            for (int i = 0; i < 4; i++) row.transform.Find("Cell" + i + "/Mark").gameObject.SetActive(false);
        });
    }
}
