// The prefabs of the area Travel (those its jobs open), and the placeholder of their missing art.
using System.Linq;
using UnityEngine;

public static partial class PrefabList
{
    private static void TravelPrefabs()
    {
        // The missing art's placeholder: the building sheet (BuildResource) holds a blank sprite named after each build code
        // of the rule data, as the map shop's tiles look a build's icon up by its code (TravelManager.ShopButtonClick).
        Engine.AddSheet("JalsaTro_Material/Buildings", () => RuleData.GetInstance().GetBuilds().Select(b => b.BuildCode));
        // The gifts of a map: a slot per prestige level of RuleMapLevel (three a map), as no more gifts are shown than
        // there are slots (TravelManager.MapGiftButtonClick); a slot's tip and its claim mark are hidden until its status shows one.
        Engine.AddPrefab("Prefab/UI/Travel/MapGift", gift =>
        {
            for (int i = 0; i < 3; i++)
            {
                Transform slot = gift.transform.Find("main/Container/Slot" + i);
                slot.Find("Tip").gameObject.SetActive(false);
                slot.Find("Des").gameObject.SetActive(false);
            }
        });
        // A row of the map shop's outfits: four cells (TravelManager.ShopButtonClick), each with its selection mark, hidden, as
        // child 0.
        Engine.AddPrefab("Prefab/UI/Travel/ClothesLine", row =>
        {
            for (int i = 0; i < 4; i++) row.transform.Find("Cell" + i + "/Mark").gameObject.SetActive(false);
        });
    }
}
