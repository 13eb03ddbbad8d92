/*
 * Runs a one-time guided tutorial that spans several scenes, using a cloned overlay that holds a
 * dialog, a pointing hand and a dimming layer. On start it removes itself if the "Teach"
 * preference is 1. Otherwise it asks LeadService whether to teach, and a true answer keeps it
 * alive across scene loads. Every scene load rebuilds the overlay through TeachInit, then picks a
 * step from the scene name and the two progress counters. Steps copy real UI controls into the
 * overlay so that only the copy can be clicked over the dim layer, and each copy's click forwards
 * to, or replays, the real control before moving on.
 */
using UnityEngine;

public class TeachManager : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned under "UI Root" as the overlay; TeachInit and later steps rely on its child
	/// order: 0 dialog (label at its child 0), 1 hand, 2 dim layer, 3 and 4 swapped around the save
	/// step.
	/// </summary>
	public GameObject teach;
	public GameObject teachBuild;
	private UISprite dialog;
	private UILabel context;
	private Transform black;
	private Transform hand;
	private GameObject teachClone;
	/// <summary>
	/// Main-scene progress: 0 plays MainEnter, 1 is set after the wardrobe back button, 2 is set
	/// when the teleport is clicked.
	/// </summary>
	private int mianViewLevel = 0;
	/// <summary>
	/// Set to 1 by the back button in MainViewLevel1; the next World load then runs the teleport
	/// step.
	/// </summary>
	private int worldViewLevel = 0;
	/// <summary>
	/// Set only after the server confirms, so scene loads before that, or after a refusal, do
	/// nothing.
	/// </summary>
	private bool canTeach = false;

	void Start()
	{
		// A value of 1 means the tutorial has already started once; the default 0 lets the request
		// run.
		if (PlayerPrefs.GetInt("Teach", 0) == 1)
		{
			Destroy(gameObject);
			if (teachClone != null)
				Destroy(teachClone);
		}
		else
		{
			HttpInit();
		}
	}

	void HttpInit()
	{
		// The overlay is built before the request so the first scene already has it; on a null or
		// negative reply both it and this object are destroyed.
		TeachInit();
		LeadService.CtosAction(1, delegate(object obj)
		{
			if (null != obj)
			{
				LeadResponse lead = obj as LeadResponse;
				if (lead.Body)
				{
					// The flag is written when the tutorial starts, not when it ends, so leaving
					// partway through will not replay it.
					PlayerPrefs.SetInt("Teach", 1);
					// Only this component and its counters survive the load; teachClone lives
					// under the scene's UI Root, which is why every load calls TeachInit again.
					DontDestroyOnLoad(gameObject);
					Invoke("WorldEnter",2F);
					canTeach = true;
				}
				else
				{
					Destroy(gameObject);
					if (teachClone != null)
						Destroy(teachClone);
				}
			}
			else
			{
				Destroy(gameObject);
				if (teachClone != null)
					Destroy(teachClone);
			}
		});
	}

	void OnLevelWasLoaded(int level)
	{
		if (!canTeach) return;
		TeachInit();
		// Scene names are matched as exact strings; other scenes get no step.
		if (Application.loadedLevelName == "World")
		{
			if (worldViewLevel == 1)
			{
				// Panning is turned off and the camera's x is pinned to -7.8 before the teleport
				// step shows the hand at a fixed local point.
				FindObjectOfType<WorldDrag>().enabled = false;
				Transform cam = GameObject.Find("Main Camera").transform;
				cam.position = new Vector3(-7.8F, cam.position.y, cam.position.z);
				Invoke("WorldViewLevel1", 2F);
			}
		}
		else if (Application.loadedLevelName == "Main")
		{
			if (mianViewLevel == 0)
			{
				Invoke("MainEnter", 2F);
			}
			else if (mianViewLevel == 1)
			{
				// Level 1 shows the dim layer at once and runs its step with no delay.
				black.gameObject.SetActive(true);
				MainViewLevel1();
			}
			else if (mianViewLevel == 2)
			{
				Invoke("MainViewLevel2", 2F);
			}
		}
		else if (Application.loadedLevelName == "ClothesShop")
		{
			Invoke("ClothesShopView", 2F);
		}

	}

	void TeachInit()
	{
		// Needs a "UI Root" object in the loaded scene and reads the prefab's children by index.
		teachClone = NGUITools.AddChild(GameObject.Find("UI Root"), teach);
		context = teachClone.transform.GetChild(0).GetChild(0).GetComponent<UILabel>();
		dialog = teachClone.transform.GetChild(0).GetComponent<UISprite>();
		hand = teachClone.transform.GetChild(1);
		black = teachClone.transform.GetChild(2);
	}

	void WorldEnter()
	{
		// The first dialog click hides it, dims the screen and lays a copy of the House widget on
		// the overlay with the hand over it.
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			dialog.gameObject.SetActive(false);
			black.gameObject.SetActive(true);
			Transform house = GameObject.Find("UI Root").transform.Find("Main/House").transform;
			GameObject _house = NGUITools.AddChild(teachClone.gameObject, house.gameObject);
			// The assignment gives the copy the original's handler, and the appended one hides the
			// overlay, so one click both enters the house and clears the tutorial layer.
			_house.GetComponent<UIEventListener>().onClick = house.GetComponent<UIEventListener>().onClick;
			_house.GetComponent<UIEventListener>().onClick += delegate(GameObject oo)
			{
				teachClone.SetActive(false);
			};
			SetHandPosition(house.transform.position);
		};
		dialog.gameObject.SetActive(true);
		context.text = "欢迎来到星学院的世界，在这里你将拥有一片自己的小天地，首先让我们去我的小屋看看吧。";
	}

	void MainEnter()
	{
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			dialog.gameObject.SetActive(false);
			black.gameObject.SetActive(true);
			Transform button = GameObject.Find("UI Root").transform.Find("main_buttons/bottom_buttons/edit_button").transform;
			GameObject editCopy = NGUITools.AddChild(teachClone.gameObject, button.gameObject);
			SetHandPosition(button.transform.position);
			// Each stage of this chain hides the hand before pointing it somewhere new, because
			// SetHandPosition does nothing while the hand is visible.
			editCopy.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
			{
				SetHandActive(false);
				Transform Grid = GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Buttons").transform;
				Transform button2 = GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Buttons/decoration").transform;
				GameObject decorationCopy = NGUITools.AddChild(teachClone.gameObject, button2.gameObject);
				// Whenever the grid widget reports a change, the decoration copy and the hand
				// follow the real button's current position.
				Grid.GetComponent<UIWidget>().onChange = delegate()
				{
					decorationCopy.transform.position = button2.position;
					SetHandPosition(decorationCopy.transform.GetChild(0).position);
				};
				NGUITools.AddWidgetCollider(decorationCopy.transform.GetChild(0).gameObject);
				decorationCopy.transform.GetChild(0).gameObject.AddComponent<UIEventListener>().onClick += delegate(GameObject oo)
				{
					// Clearing the handler stops later grid changes from moving the hand after
					// this stage.
					Grid.GetComponent<UIWidget>().onChange = null;
					Transform tog = GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Buttons/decoration").transform.GetChild(0);
					// Calls the real toggle's press handler with false, acting like a release on
					// it.
					tog.GetComponent<UIEventListener>().onPress(tog.gameObject, false);
					Transform plant = GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Button_Tec/Labels/Label_2").transform;
					GameObject plant_temp = NGUITools.AddChild(teachClone.gameObject, plant.gameObject);
					
					// The copy starts fully transparent; it is placed and turned white only once
					// the real label fires onChange.
					plant_temp.GetComponent<UILabel>().color = new Color(0F, 0F, 0F, 0F);
					SetHandActive(false);
					plant.GetComponent<UILabel>().onChange = delegate()
					{
						plant_temp.transform.position =plant.position;
						plant_temp.GetComponent<UILabel>().color = Color.white;
						SetHandPosition(plant.transform.position);
					};
					plant_temp.AddComponent<UIEventListener>().onClick = delegate(GameObject p)
					{
						// The copy is destroyed below, so the label's handler goes with it.
						plant.GetComponent<UILabel>().onChange = null;
						SetHandActive(false);
						// A press followed by a release is sent to the real label to act like a
						// tap on it.
						plant.GetComponent<UIEventListener>().onPress(plant.gameObject, true);
						plant.GetComponent<UIEventListener>().onPress(plant.gameObject, false);
						Transform cell = GameObject.Find("UI Root").transform.Find("BuildingEditor/Furniture/Scroll View/Grid").GetChild(0);
						GameObject plantCell_temp = NGUITools.AddChild(teachClone.gameObject, teachBuild);
						plantCell_temp.transform.position = cell.position;
						SetHandPosition(cell.transform.position);
						plantCell_temp.AddComponent<UIEventListener>().onClick = delegate(GameObject cell2)
						{
							Transform cell3 = GameObject.Find("UI Root").transform.Find("BuildingEditor/Furniture/Scroll View/Grid").GetChild(0);
							// With the grid empty the layer is removed and the step ends there.
							if (cell3 == null)
							{
								Destroy(teachClone);
								return;
							}
							cell3.GetComponent<UIEventListener>().onClick(cell3.gameObject);
							Destroy(plantCell_temp);
							black.gameObject.SetActive(true);
							SetHandActive(false);
							dialog.gameObject.SetActive(true);
							context.text = "现在拖动小花苗放置到你想放的地方吧，最后要记得保存哦~";
							// All editor items and bottom buttons and labels are tinted gray so
							// that the save button is the one control left untinted.
							foreach (UISprite sprite in GameObject.Find("UI Root").transform.Find("BuildingEditor/UIItems").GetComponentsInChildren<UISprite>())
							{
								sprite.color = Color.gray;
							}
							foreach (UISprite sprite in GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Buttons").GetComponentsInChildren<UISprite>())
							{
								sprite.color = Color.gray;
							}
							foreach (UILabel sprite in GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/Buttons").GetComponentsInChildren<UILabel>())
							{
								sprite.color = Color.gray;
							}
							UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject __obj)
							{
								black.gameObject.SetActive(false);
								dialog.gameObject.SetActive(false);
								// Overlay children 4 and 3 are swapped while the player places the
								// item, and swapped back when save is pressed.
								teachClone.transform.GetChild(4).gameObject.SetActive(true);
								teachClone.transform.GetChild(3).gameObject.SetActive(false);
								// Add appends to the save button's handlers, and ClothesView runs
								// two seconds after the save.
								GameObject.Find("UI Root").transform.Find("BuildingEditor/Bottom_UI/MeiSheng_save").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
								{
									Invoke("ClothesView", 2F);
									teachClone.transform.GetChild(4).gameObject.SetActive(false);
									teachClone.transform.GetChild(3).gameObject.SetActive(true);
								}));
							};
						};
						Destroy(plant_temp);
					};
					Destroy(decorationCopy);
				};
				Destroy(editCopy);
			}));
		};
		dialog.gameObject.SetActive(true);
		context.text = "这就是你的小屋了，现在房间里家具有点少显得有点冷清呢，看看有什么漂亮的家具吧。";
	}

	/// <summary>
	/// Two dialog clicks step through the text, replaying the dialog animation at each change,
	/// before the hand points at a copy of the wardrobe button.
	/// </summary>
	void ClothesView()
	{
		dialog.gameObject.SetActive(true);
		context.text = "房间变得更漂亮了呢，如果你想要获得更多的家具，可以去商城购买或通过扭蛋机抽取哦。";
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			context.text = "接下来让我们去衣橱看看。";
			dialog.GetComponent<Animation>().Play();
			UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj2)
			{
				black.gameObject.SetActive(true);
				dialog.gameObject.SetActive(false);
				Transform clothesButton = GameObject.Find("UI Root").transform.Find("main_buttons/bottom_buttons/clothes_button").transform;
				GameObject clothesCopy = NGUITools.AddChild(teachClone.gameObject, clothesButton.gameObject);
				SetHandPosition(clothesButton.transform.position);
				clothesCopy.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
				{
					// The copy's click hides the hand and the dim layer and removes the copy; the
					// ClothesShop load then continues the tutorial.
					SetHandActive(false);
					Destroy(clothesCopy);
					black.gameObject.SetActive(false);
				}));
			};
		};
	}

	void ClothesShopView()
	{
		dialog.gameObject.SetActive(true);
		context.text = "衣橱里存放着你所有的服装、装饰，想要换衣服的话记得来衣橱哦~";
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			context.text = "让我们看看衣橱里现在有什么吧。";
			dialog.GetComponent<Animation>().Play();
			UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj2)
			{
				black.gameObject.SetActive(true);
				dialog.gameObject.SetActive(false);
				Transform temp = null;
				// Finds the first sprite named "PS1004" in the wardrobe grid; its parent is the
				// clickable item that gets copied.
				foreach (UI2DSprite sprite in GameObject.Find("UI Root").transform.Find("AttirePlayer/Container/Scroll View/Grid").GetComponentsInChildren<UI2DSprite>())
				{
					if (sprite.sprite2D.name == "PS1004")
					{
						temp = sprite.transform.parent;
						break;
					}
				}
				GameObject PS1004 = NGUITools.AddChild(teachClone.gameObject, temp.gameObject);
				PS1004.transform.position = temp.transform.position;
				SetHandPosition(temp.transform.position, true);
				// Dragging the copy would otherwise scroll the real list under it, so its
				// scroll-drag component is removed.
				Destroy(PS1004.GetComponent<UIDragScrollView>());
				PS1004.GetComponent<UIEventListener>().onClick = delegate(GameObject obj3)
				{
					temp.GetComponent<UIEventListener>().onClick(temp.gameObject);
					Destroy(PS1004);
					SetHandActive(false);
					dialog.gameObject.SetActive(true);
					black.gameObject.SetActive(false);
					context.text = "变得萌萌哒了呢，让我们去拜访其他玩家吧~";
					UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj4)
					{
						black.gameObject.SetActive(true);
						dialog.gameObject.SetActive(false);
						Transform sure = GameObject.Find("UI Root").transform.Find("AttirePlayer/Container/Panel/Sure").transform;
						GameObject sureButton = NGUITools.AddChild(teachClone.gameObject, sure.gameObject);
						sureButton.transform.position = sure.transform.position;
						SetHandPosition(sure.transform.position);
						sureButton.GetComponent<UIEventListener>().onClick = delegate(GameObject obj5)
						{
							sure.GetComponent<UIEventListener>().onClick(sure.gameObject);
							SetHandActive(false);
							Destroy(sureButton);
							Transform back = GameObject.Find("UI Root").transform.Find("AttirePlayer/Navigation_Buttons/Back").transform;
							GameObject backButton = NGUITools.AddChild(teachClone.gameObject, back.gameObject);
							backButton.transform.position = back.transform.position;
							SetHandPosition(back.transform.position, true);
							backButton.GetComponent<UIEventListener>().onClick = delegate(GameObject obj6)
							{
								back.GetComponent<UIEventListener>().onClick(back.gameObject);
								SetHandActive(false);
								Destroy(backButton);
								black.gameObject.SetActive(false);
								// The next Main load sees 1 and runs MainViewLevel1.
								mianViewLevel = 1;
							};
						};
					};
				};
			};
		};
	}

	void MainViewLevel1()
	{
		// Points the flipped hand at a copy of the Main back button; its click sets worldViewLevel
		// so the next World load runs the teleport step.
		Transform back = GameObject.Find("UI Root").transform.Find("main_buttons/back").transform;
		GameObject backButton = NGUITools.AddChild(teachClone.gameObject, back.gameObject);
		backButton.transform.position = back.transform.position;
		SetHandPosition(back.transform.position, true);
		backButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
		{
			black.gameObject.SetActive(false);
			Destroy(backButton);
			SetHandActive(false);
			worldViewLevel = 1;
		}));
	}

	void MainViewLevel2()
	{
		dialog.gameObject.SetActive(true);
		// The last step: clicking the dialog destroys the overlay and this object, ending the
		// tutorial.
		context.text = "当当当当~是不是很方便呢~打扫房间、完成任务可以获得金币奖励哦~获得的金币就可以用来购买各种好看的家具和衣服啦！";
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			Destroy(teachClone);
			Destroy(gameObject);
		};
	}

	void WorldViewLevel1()
	{
		dialog.gameObject.SetActive(true);
		context.text = "看见边上的传送水晶了吗？通过传送水晶就可以瞬间移动到其他玩家的房间中了哦~让我们去做客吧！";
		UIEventListener.Get(dialog.gameObject).onClick = delegate(GameObject obj)
		{
			dialog.gameObject.SetActive(false);
			// The hand goes to a fixed point on the overlay, and overlay child 3 receives the
			// click that stands for the teleport crystal.
			SetHandLocalPosition(new Vector3(0F, 450F, 0F));
			teachClone.transform.GetChild(3).gameObject.AddComponent<UIEventListener>().onClick = delegate(GameObject obj2)
			{
				Transform send = GameObject.Find("Houses").transform.Find("_SendHouse");
				// The appended handler sets mianViewLevel to 2 before the crystal's click is
				// replayed, so the next Main load shows the final dialog.
				send.GetComponent<UIEventListener>().onClick += delegate(GameObject obj3)
				{
					mianViewLevel = 2;
				};
				send.GetComponent<UIEventListener>().onClick(send.gameObject);
				SetHandActive(false);
			};
		};
	}
		
	/// <summary>
	/// Does nothing while the hand is visible. For pos (1,2,0) with turn false the hand sits at
	/// (1,2.5,0) at normal scale; with turn true it is flipped on y and sits at (1,1.5,0), below
	/// the target.
	/// </summary>
	void SetHandPosition(Vector3 pos,bool turn = false)
	{
		if (!hand.gameObject.activeSelf)
		{
			if(!turn) {
				hand.transform.localScale = Vector3.one;
				hand.transform.position = pos + Vector3.up*0.5F;
			}
			else
			{
				hand.transform.localScale = new Vector3(1F,-1F,1F);
				hand.transform.position = pos - Vector3.up*0.5F;
			}
			hand.gameObject.SetActive(true);
			hand.GetComponent<Animation>().Play();
		}
	}

	/// <summary>
	/// Like SetHandPosition but uses overlay-local coordinates, and it is also ignored while the
	/// hand is visible.
	/// </summary>
	void SetHandLocalPosition(Vector3 pos)
	{
		if (!hand.gameObject.activeSelf)
		{
			hand.transform.localPosition = pos;
			hand.gameObject.SetActive(true);
			hand.GetComponent<Animation>().Play();
		}
	}

	void SetHandActive(bool value)
	{
		// Acts only on a visible hand: false stops its animation and hides it, while true just
		// stops the animation.
		if (hand.gameObject.activeSelf)
		{
			hand.GetComponent<Animation>().Stop();
			hand.gameObject.SetActive(value);
		}
	}
}
