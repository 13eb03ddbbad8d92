/*
 * Builds the row of category tabs along the bottom of the building UI and handles presses on them.
 * Start fills the child sprites with shop sub-types while UIStatus.InBuildingShop is set, or with
 * building big types otherwise. It stores each category code in the sprite's GameObject name and
 * hides leftover sprites. Press-down restyles the chosen tab after ResetButtonStyle restores the
 * previously selected one. Release reads the code back from the name, fills the Button_Tec
 * sub-category labels and hides the tab row. ShowType replays a press and release to select a tab
 * by index.
 */
using UnityEngine;
using System.Linq;
using System;

public class Bottom_buttons : MonoBehaviour {
	
	// Use this for initialization
	private int showType ;
	void Start () {
		// Child sprites come back in hierarchy order, so category i maps to sprites[i]; ShowType
		// depends on the same order.
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		if(UIStatus.InBuildingShop){
			var subTypes = RuleData.GetInstance().GetShopSubTypes("2");
			// Sub-type "2_1" is dropped before tabs are assigned, e.g. codes 2_1, 2_2, 2_3 fill
			// only tabs 0 and 1 with 2_2 and 2_3.
			subTypes = subTypes.Where(p=>p.ShopSubType!="2_1").ToList();
			for(int i=0;i<subTypes.Count;i++){
				// Categories beyond the available sprites get no tab.
				if(i < sprites.Length){
					UISprite sprite = sprites[i];
					// The collider lets the sprite receive NGUI press events; it is sized to the
					// sprite's current pixel size.
					BoxCollider2D collider = sprite.gameObject.AddComponent<BoxCollider2D>();
					collider.isTrigger = true; 
					collider.size = sprite.localSize;
					// The GameObject name carries the sub-type code, which SpritePress reads back
					// on release.
					sprite.name = subTypes[i].ShopSubType+"";
					UILabel label = sprite.GetComponentInChildren<UILabel>();
					label.text = subTypes[i].TypeName;
					UIEventListener.Get(sprite.gameObject).onPress = SpritePress;
					sprites[i].enabled= true;
					label.enabled = true;
				}
			}
			// Remaining sprites and their labels are hidden, e.g. 3 sub-types and 5 sprites
			// disable sprites 3 and 4.
			for(int i=subTypes.Count;i<sprites.Length;i++){
				sprites[i].enabled= false;
				UILabel label = sprites[i].GetComponentInChildren<UILabel>();
				label.enabled = false;
			}
		}else{
			var bigTypes = RuleData.GetInstance().GetBuildBigTypes();
			for(int i=0;i<bigTypes.Count;i++){
				if(i < sprites.Length){
					UISprite sprite = sprites[i];
					BoxCollider2D collider = sprite.gameObject.AddComponent<BoxCollider2D>();
					collider.isTrigger = true; 
					collider.size = sprite.localSize;
					// Here the name holds the numeric big type, which SpritePress later parses
					// with int.Parse.
					sprite.name = bigTypes[i].BigType+"";
					UILabel label = sprite.GetComponentInChildren<UILabel>();
					label.text = bigTypes[i].BigTypeName;
					UIEventListener.Get(sprite.gameObject).onPress = SpritePress;
					sprites[i].enabled= true;
					label.enabled = true;
				}
			}
			for(int i=bigTypes.Count;i<sprites.Length;i++){
				sprites[i].enabled= false;
				UILabel label = sprites[i].GetComponentInChildren<UILabel>();
				label.enabled = false;
			}			
		}
	}


	/// <summary>
	/// One touch delivers both phases: press-down handles the selection look, release fills the
	/// sub-category bar for the pressed tab.
	/// </summary>
	private void SpritePress(GameObject obj, bool isPress){
		if(isPress){
			// Pressing any tab stops room touching, building editing and building movement, and
			// closes the edit view when a GameSingleInstance exists.
			SceneSingleInstance.GetInstance().touchRoom = false;
			if(GameSingleInstance.GetInstance()!=null)
				GameSingleInstance.GetInstance().buildingEditor = false;
			SceneSingleInstance.GetInstance().buildCanMove = false;
			if(GameSingleInstance.GetInstance()!=null)
				GameSingleInstance.GetInstance().playerOption.EditViewClose();
			
			//重置所有按钮状态
			
			UISprite[] sprites = obj.transform.parent.parent.GetComponentsInChildren<UISprite>();
			ResetButtonStyle(sprites);
			
			UISprite sprite = obj.GetComponent<UISprite>();
			UILabel label = obj.GetComponentInChildren<UILabel>();

			sprite.spriteName="Mei_selected_button";
			// The selected tab grows 20 px and moves to y = -40; ResetButtonStyle subtracts the 20
			// px and moves it to y = -50, so the two must stay paired.
			sprite.height+=20;
			Vector3 pos = sprite.gameObject.transform.localPosition;
			sprite.gameObject.transform.localPosition= new Vector3(pos.x,-40,pos.z);
			label.fontSize=48;
			label.color = new Color(0.5372549f,0.23137255f,0.12156863f,1.0f);
			label.effectStyle = UILabel.Effect.None;

		}else if(!isPress){
			if(UIStatus.InBuildingShop){
				// Looked up by path from the scene root; if it is absent, the tab row is still
				// hidden below.
				Transform button_tec = obj.transform.root.transform.Find ("BuildShop/Bottom_UI/Button_Tec");
				if(button_tec!=null){
					UISprite buttonSprite = obj.GetComponent<UISprite>();
					
					string subType = buttonSprite.name;
					var subDetails = RuleData.GetInstance().GetShopSubDetails(subType);
					button_tec.gameObject.SetActive(true);
					var labels = button_tec.transform.GetComponentsInChildren<UILabel>();
					UISprite slider = button_tec.Find ("Buttons_Tab").gameObject.GetComponent<UISprite>();
					// The tab background widens by 230 per entry plus 150, e.g. 3 entries give
					// 840.
					slider.width =230*subDetails.Count+150;
					// Labels are matched by index, so Button_Tec needs at least subDetails.Count
					// child labels.
					for(int i=0;i<subDetails.Count;i++){
						labels[i].text = subDetails[i].TypeName;
						labels[i].enabled = true;
						// An existing Param is reused so repeated presses update the code instead
						// of stacking components.
						Param param = labels[i].GetComponent<Param>();
						if(param == null){
							Param p = labels[i].gameObject.AddComponent<Param>();
							p.data = subDetails[i].TypeCode;
						}else{
							param.data = subDetails[i].TypeCode;
						}
					}
					for(int i=subDetails.Count;i<labels.Length;i++){
						labels[i].enabled = false;
					}
					
					SliderController sliderController = button_tec.GetComponent<SliderController>();
					// In shop mode the first entry is shown only when subIndex is 0; the editor
					// branch always calls ShowFirst.
					if(sliderController.subIndex==0){
						sliderController.ShowFirst();
					}
				}
			}else{
				Transform button_tec = obj.transform.root.transform.Find ("BuildingEditor/Bottom_UI/Button_Tec");
				if(button_tec!=null){
					UISprite buttonSprite = obj.GetComponent<UISprite>();
					
					int bigType = int.Parse(buttonSprite.name);
					var subTypes = RuleData.GetInstance().GetBuildSubTypes(bigType);
					button_tec.gameObject.SetActive(true);
					UISprite slider = button_tec.Find ("Buttons_Tab").gameObject.GetComponent<UISprite>();
					slider.width =230*subTypes.Count+150;
					for(int i=0;i<subTypes.Count;i++){
						// Labels are found by name Label_1 upward; the next loop hides the rest up
						// to Label_6.
						UILabel label = button_tec.FindChild ("Labels/Label_"+(i+1)).GetComponent<UILabel>();
						label.text = subTypes[i].SubName;
						label.enabled = true;
						Param param = label.GetComponent<Param>();
						if(param == null){
							Param p = label.gameObject.AddComponent<Param>();
							p.data = subTypes[i].SubTypeId;
						}else{
							param.data = subTypes[i].SubTypeId;
						}
					}
					for(int i=subTypes.Count;i<6;i++){
						UILabel label = button_tec.FindChild ("Labels/Label_"+(i+1)).GetComponent<UILabel>();
						label.enabled = false;
					}
					SliderController sliderController = button_tec.GetComponent<SliderController>();
					sliderController.ShowFirst();
				}
			}
			// Hides the container two levels above the pressed tab, leaving only the sub-category
			// bar visible.
			obj.transform.parent.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only sprites still showing the selected image are restored, so repeated calls are harmless.
	/// A null argument falls back to this component's own child sprites.
	/// </summary>
	public void ResetButtonStyle(UISprite[] sprites){
		if(sprites == null){
			sprites = GetComponentsInChildren<UISprite>();
		}
		foreach(UISprite sprite in sprites){
			if(sprite.spriteName=="Mei_selected_button"){
				sprite.height-=20;
				sprite.spriteName = "Mei_white_ui";
				Vector3 pos = sprite.gameObject.transform.localPosition;
				sprite.gameObject.transform.localPosition=new Vector3(pos.x,-50,pos.z);
				UILabel label = sprite.GetComponentInChildren<UILabel>();
				label.fontSize=38;
				label.color = Color.white;
				label.effectStyle = UILabel.Effect.Outline8;
			}
		}
	}

	/// <summary>
	/// An index at or past the number of child sprites does nothing; GetComponentsInChildren
	/// returns an empty array rather than null.
	/// </summary>
	public void ShowType(int subIndex){
		showType = subIndex;
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		if(sprites !=null && sprites.Length>subIndex){
			SpritePress(sprites[subIndex].gameObject,true);
			SpritePress(sprites[subIndex].gameObject,false);
		}
	}

}
