// The prefabs of the area Clothes (those its jobs open), and the placeholder of their missing art.
using System.Linq;
using UnityEngine;

public static partial class PrefabList
{
    private static void ClothesPrefabs()
    {
        // The missing art's placeholder: the dress icon sheet (SceneSingleInstance.dressIconSprite) holds a blank sprite
        // named after each dress code of the rule data, as GetDressIconSprite looks an icon up by the dress's code.
        Engine.AddSheet("JalsaTro_Material/Dress_Icon",
            () => RuleData.GetInstance().DeserializeJson<RuleDressBase>(RuleData.GetInstance().rule["RuleDressBase"]).Select(d => d.DressCode));

        // A wardrobe row (DressShopView.ChooseClothesType): four cells, each with its icon (the cell's UI2DSprite
        // below it, whose parent the tutorial picks in TeachManager.ClothesShopView) and its worn mark, off.
        Engine.AddPrefab("Prefab/UI/Shop/ClothesLine", line =>
        {
            for (int i = 0; i < 4; i++)
            {
                line.transform.Find("cell" + i + "/icon").gameObject.AddComponent<UI2DSprite>();
                line.transform.Find("cell" + i + "/Selected").gameObject.SetActive(false);
            }
        });
    }
}
