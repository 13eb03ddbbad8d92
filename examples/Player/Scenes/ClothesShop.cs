// The scene "ClothesShop": the clothes shop, the face shop and the wardrobe (DressShopView on UI Root; UIStatus picks the
// panel), and the model "Player" they dress (UserFaceService takes the face from Player/DR/...).
using UnityEngine;

public static partial class SceneList
{
    private static void ClothesShopScene()
    {
        GameObject ui = Engine.Root("UI Root");
        // Shown only on their step: the face shop after its start page (NextStep), the cart (ShowCart), the sell panel (RecoveryClothes).
        foreach (string panel in new[] { "FaceShopPlayer", "Cart", "Wardrobe" }) ui.transform.Find(panel).gameObject.SetActive(false);
        // The sell panel's tabs: a label each for "全部" and the six RuleDressBigType rows, each with its selection sprite
        // (written objects, not blanks: a hidden sprite stays unfound, as the panel expects).
        for (int i = 1; i <= 7; i++)
        {
            var tab = new GameObject(i.ToString(), typeof(UILabel));
            tab.transform.parent = ui.transform.Find("Wardrobe/insertDialog");
            new GameObject("Selected", typeof(UISprite)).transform.parent = tab.transform;
        }
        GameObject player = Engine.Root("Player");
        ui.AddComponent<DressShopView>().playerGameOjbect = player;
        Transform skins = ui.transform.Find("FaceShopPlayer/SelectColor/Items");
        // Its skin buttons are named by the skin number 01..08 (fs = "FS0" + name), as in CreatePlayer.
        for (int n = 1; n <= 8; n++) skins.Find("0" + n).gameObject.AddComponent<UISprite>();
        skins.gameObject.AddComponent<FsSkin>().playerGameOjbect = player;
    }
}
