/*
 * Handles the farm building bar. Each child sprite gets a press handler that raises the pressed
 * button. On release, every button is reset and the sibling Button_Tec tab is shown with labels
 * for the sub types RuleData returns for the button's name. Each label stores its sub type id in a
 * Param component, and the bar then hides itself.
 */
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

/// <summary>
/// 家园建筑界面下的底部按钮
/// </summary>
public class FarmBottomButtons : MonoBehaviour
{
	void Start()
	{
		foreach(UISprite item in GetComponentsInChildren<UISprite>())
		{
			UIEventListener.Get(item.gameObject).onPress = (obj, isPress)=>
			{
				if(isPress)
				{
					//按键按下
					ButtonPressed(obj);
				}
				else
				{
					//按键弹起
					ResetButtonStyle(GetComponentsInChildren<UISprite>());

					//重新显示右侧tab
					Transform buildTab = transform.parent.Find("Button_Tec");
					buildTab.gameObject.SetActive(true);
					

					//更新Button_Tab右侧按钮
					List<RuleBuildType> buildSubTypes = RuleData.GetInstance().GetBuildSubTypes(int.Parse(obj.name));

					//动态修改Slider界面组件
					//按钮tab宽度
					if(buildSubTypes.Count != 1)
					{
						// Width grows by 230 per sub type plus 150, so 2 give 610 and 3 give 840.
						// A single type also uses 610, and zero gives 150.
						buildTab.Find("Buttons_Tab").GetComponent<UISprite>().width = 230 * buildSubTypes.Count + 150;
					}
					else
					{
						buildTab.Find("Buttons_Tab").GetComponent<UISprite>().width = 610;
					}

					//更新右侧Label
                    UILabel[] labels = buildTab.Find("Labels").GetComponentsInChildren<UILabel>(true);
					for(int i = 0; i < labels.Length; i ++)
					{
						// Labels up to the sub type count get its name and id. With exactly one
						// sub type, the second label also shows the fixed ground decoration entry.
						// The rest are hidden.
						if(i + 1 <= buildSubTypes.Count)
						{
							labels[i].enabled = true;
							labels[i].text = buildSubTypes[i].SubName;
							Param param = labels[i].GetComponent<Param>();
							if(param == null)
							{
								Param p = labels[i].gameObject.AddComponent<Param>();
								p.data = buildSubTypes[i].SubTypeId;
							}
							else
							{
								param.data = buildSubTypes[i].SubTypeId;
							}
						}
						else
						{
							if(buildSubTypes.Count == 1 && i < 2)
							{
								labels[i].enabled = true;
								labels[i].text = "地面装饰";
								Param param = labels[i].GetComponent<Param>();
								if(param == null)
								{
									Param p = labels[i].gameObject.AddComponent<Param>();
									p.data = "5004";
								}
								else
								{
									param.data = "5004";
								}
							}
							else
							{
								labels[i].enabled = false;
							}
						}
					}

					// ShowFirst runs only after the labels are filled, and the bar then hides.
					buildTab.GetComponent<FarmSlider>().ShowFirst();
					gameObject.SetActive(false);
				}
			};
		}
	}

	/// <summary>
	/// 点击状态下的底部按钮
	/// </summary>
	/// <param name="obj"></param>
	private void ButtonPressed(GameObject obj)
	{
		UISprite sprite = obj.GetComponent<UISprite>();
		UILabel label = obj.GetComponentInChildren<UILabel>();
		sprite.spriteName = "Mei_selected_button";
		// These offsets are undone by ResetButtonStyle, which restores only sprites still named
		// Mei_selected_button.
		sprite.height += 20;
		Vector3 pos = sprite.gameObject.transform.localPosition;
		sprite.gameObject.transform.localPosition = new Vector3(pos.x, -40f, pos.z);
		label.fontSize = 48;
		label.color = new Color(137f/255f, 59f/255f, 31f/255f);
		label.effectStyle = UILabel.Effect.None;
	}

	/// <summary>
	/// 底部所有的button置为原状
	/// </summary>
	public void ResetButtonStyle(UISprite[] sprites)
	{
        // A null array falls back to this bar's own child sprites.
        if (sprites == null)
        {
            sprites = GetComponentsInChildren<UISprite>();
        }

		foreach(UISprite item in sprites)
		{
			if(item.spriteName == "Mei_selected_button")
			{
				item.height -= 20;
				item.spriteName = "Mei_white_ui";
				Vector3 pos = item.gameObject.transform.localPosition;
				item.gameObject.transform.localPosition = new Vector3(pos.x, -50f, pos.z);
				UILabel label = item.GetComponentInChildren<UILabel>();
				label.fontSize = 38;
				label.color = Color.white;
				label.effectStyle = UILabel.Effect.Outline8;
			}
		}
	}
	
}
