/*
 * Drives a row of toggle buttons named by number. A press marks the button and moves its two
 * chosen neighbours 13 units apart. A release restyles its label and reloads item textures for
 * that number and RoleId. trans_1, trans_2, sprite and label keep the last selection between
 * calls, so AddCircle runs before DecreaseCircle for each choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttireButtons : MonoBehaviour {
	public ItemController itemController;
	protected Transform trans_1;
	protected Transform trans_2;
	protected UISprite sprite;
	protected UILabel label;
	public int RoleId;
	
	protected string Button_anima_1 = "AttirePlayer_Button_anima_1";
	protected string Button_anima_2 = "AttirePlayer_Button_anima_2";
	protected string Button_anima_3 = "AttirePlayer_Button_anima_3";
	protected Color LabelColor_Hui = new Color(131.0f/255.0f, 108.0f/255.0f, 96.0f/255.0f, 1);

	void Start () {
		UIToggle[] toggles = GetComponentsInChildren<UIToggle> ();
		foreach(UIToggle toggle in toggles) {
			UIEventListener.Get(toggle.gameObject).onPress = SpritePress;
		}
	}

	public void CreatePlayerInformation() {
		// This selects the first child as if it were pressed and released. The chosen dress list
		// is then rebuilt from the initial dresses of RoleId.
		AddCircle (transform.GetChild (0).gameObject, 2, 8, 3, 1);
		DecreaseCircle (transform.GetChild (0).gameObject);
		
		itemController.ChooseDressList.Clear ();
		List<RuleInitDress> dress = RuleData.GetInstance().GetInitAllDress(RoleId);
		foreach (RuleInitDress initDress in dress) {
			RuleDressBase item = RuleData.GetInstance().GetDressBase(initDress.DressCode);
			itemController.ChooseDressList.Add(item);
		}
		
		itemController.GetTextures (int.Parse(transform.GetChild(0).name), RoleId);
	}

	private void SpritePress(GameObject obj, bool isPress){
		if (isPress) {
			AddCircle (obj, 2, 9, 3, 1);
		} else if (!isPress) {
			DecreaseCircle (obj);
			
			itemController.DeleteItems();
			itemController.GetTextures (int.Parse(obj.name), RoleId);
		}
	}

	/// <summary>
	/// First undoes the previous neighbours' 13-unit shifts, then picks new neighbours by index
	/// from the button name. It also turns the old sprite to anima_3 and the old label grey at size
	/// 34. Example with min 2, max 9, indexMin 3, indexMax 1: button "5" takes siblings 2 and 4,
	/// while button "2" leaves trans_1 empty.
	/// </summary>
	public virtual void AddCircle(GameObject obj, int min, int max, int indexMin, int indexMax) {
		if (trans_1 != null ) {
			ChangeUpPosition(trans_1, false);
		}
		if (trans_2 != null ) {
			ChangeDownPosition(trans_2, false);
		}
		int index = int.Parse (obj.name);
		if (index == min ) {
			trans_1 = null;
		} else {
			trans_1 = obj.transform.parent.GetChild (index - indexMin);
		}
		if ( index == max ) {
			// If the sibling index is not below childCount, trans_2 is left as it was.
			trans_2 = null;
		} else if (obj.transform.parent.childCount > index - indexMax) {
			trans_2 = obj.transform.parent.GetChild (index - indexMax);
		}
		if (trans_1 != null ) {
			ChangeUpPosition(trans_1, true);
		}
		if (trans_2 != null) {
			ChangeDownPosition(trans_2, true);
		}
		if (sprite != null) {
			sprite.spriteName = Button_anima_3;
			sprite.MakePixelPerfect();
		}
		if (label != null) {
			label.fontSize = 34;
			label.color = LabelColor_Hui;
			label.MakePixelPerfect();
		}
		sprite = obj.GetComponent<UISprite> ();
		sprite.spriteName = Button_anima_2;
		sprite.MakePixelPerfect ();
	}
	
	/// <summary>
	/// Sets the selected sprite back to anima_1 and takes this button's label, which AddCircle
	/// greys on the next press.
	/// </summary>
	public virtual void DecreaseCircle(GameObject obj) {
		if (sprite != null) {
			sprite.spriteName = Button_anima_1;
			sprite.MakePixelPerfect();
		}
		label = obj.GetComponentInChildren<UILabel> ();
		if ( label != null ) {
			label.fontSize = 45;
			label.color = Color.white;
			label.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// True moves up and false moves down, so a true call followed by a false call puts the
	/// transform back where it was. ChangeDownPosition mirrors this.
	/// </summary>
	public virtual void ChangeUpPosition(Transform trans, bool bo) {
		if ( bo ) {
			trans.localPosition += new Vector3(0,13,0);
		} else {
			trans.localPosition -= new Vector3(0,13,0);
		}
	}
	
	public virtual void ChangeDownPosition(Transform trans, bool bo) {
		if ( bo ) {
			trans.localPosition -= new Vector3(0,13,0);
		} else {
			trans.localPosition += new Vector3(0,13,0);
		}
	}
	
}
