/*
 * Each frame, if the centred child's sprite shows the back image, every sprite is reset to the
 * back image and only the centred one gets the fore image.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {

	public UISprite[] sprites;
	private UICenterOnChild center;
			
	void Start () {
		center = GetComponent<UICenterOnChild> ();
	}

	void Update () {
		// Child names must parse as indexes into sprites, and the check runs only while something
		// is centred.
		if (center.centeredObject != null && (sprites[int.Parse(center.centeredObject.name)].spriteName == "Achievement_ToggleBack")) {
			foreach (UISprite sprite in sprites) {
				sprite.spriteName = "Achievement_ToggleBack";
				sprite.MakePixelPerfect();
			}
			sprites [int.Parse (center.centeredObject.name)].spriteName = "Achievement_ToggleFore";
			sprites [int.Parse (center.centeredObject.name)].MakePixelPerfect ();
		}
	}
}
