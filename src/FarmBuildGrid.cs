/*
 * Fills a horizontal grid with farm build cells for one category. LoadItems clears the grid and
 * then takes one of two paths. For land (bigType 6) it builds a single cell whose state depends on
 * land rule tiers. For any other category it adds one cell per placeable build, plus an idle cell
 * that opens the build shop. Clicking a build cell goes to BuildPress, which enters placement,
 * closes the panel through BackButton, and creates and selects the build in the room. Buying land
 * first calls service action 3 and then goes through BuildPress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FarmBuildGrid : MonoBehaviour
{
	public GameObject buildCell;
	public GameObject buildIdleCell;
	public GameObject landIdleCell;
	public Transform BackButton;

	/// <summary>
	/// Kept so OpenBuildShop can open the shop on the same category.
	/// </summary>
	private int buildBigType;
	private int buildSubType;

	void Start()
	{
	}
	
	public void LoadItems(List<Build> builds, int bigType, int subType)
	{
		buildBigType = bigType;
		buildSubType = subType;
        DeleteItems();

        int index = 0;

		if (bigType == 6)
		{
			// Every build of type 6001 is land. lands[0] supplies the cell name, so at least one
			// land build must exist.
			List<Build> lands = builds.Where(c => c.BuildType == 6001).ToList();
			RuleBuildBase rlBuild = RuleData.GetInstance().GetBuild(lands[0].BuildCode);
			
			GameObject obj = NGUITools.AddChild(gameObject, landIdleCell);
			obj.transform.localPosition = new Vector3(0, 0);
			obj.transform.Find("Sprite/name").GetComponent<UILabel>().text = rlBuild.BuildName;
            

			int magicValue = UserData.Instance().OwnerInfo.Player.MagicValue;
			int playerLevel = UserData.Instance().OwnerInfo.Player.PlayerLevel;
			RuleFarmLand rulefarm = null;
			// Finds the first tier the player has not reached: MagicValue above the player's, and
			// PlayerLevel above theirs or 0. The tier before it is the current one and sets
			// LandLimit, and the found tier's NeedCount is shown as the cost. Example: tiers at 0,
			// 100 and 300 with the player at 150 gives useIndex 2, limit from tier 1, cost from
			// tier 2.
			foreach (RuleFarmLand rule in RuleData.GetInstance().GetRuleFarmLand())
			{
				if (rule.MagicValue > magicValue)
				{
					if (rule.PlayerLevel > playerLevel || rule.PlayerLevel == 0)
					{
						rulefarm = rule;
						break;
					}
				}
			}
			
			// IndexOf gives -1 when no tier was found, and the null branch replaces it with the
			// last index. If index 0 is found, there is no current tier and the cell shows only
			// its name.
			int useIndex = RuleData.GetInstance().GetRuleFarmLand().IndexOf(rulefarm);
			if (rulefarm == null)
			{
				rulefarm = RuleData.GetInstance().GetRuleFarmLand()[RuleData.GetInstance().GetRuleFarmLand().Count - 1];
				useIndex = RuleData.GetInstance().GetRuleFarmLand().Count - 1;
			}
			else
			{
				rulefarm = useIndex - 1 >= 0 ? RuleData.GetInstance().GetRuleFarmLand()[useIndex - 1] : null;
			}

			if (rulefarm != null)
			{
				List<Build> useLands = builds.Where(c => c.BuildType == 6001 && c.BuildFlag == 2).ToList();
				// Three states. If every land is in use and the limit is reached, the cell is
				// masked and the cost shown. If there are fewer lands than the limit and all are
				// in use, it becomes a buy cell. Otherwise the first unused land is offered for
				// placement.
				if (useLands.Count == rulefarm.LandLimit)
				{
					obj.transform.Find("mask").gameObject.SetActive(true);
					obj.transform.Find("Sprite/sum").GetComponent<UILabel>().text = rulefarm.LandLimit + "/" + rulefarm.LandLimit;
					obj.transform.Find("Sprite/cost").gameObject.SetActive(true);
				    obj.transform.Find("Sprite/name").localPosition += new Vector3(0,20);
					obj.transform.Find("Sprite/cost/label").GetComponent<UILabel>().text = RuleData.GetInstance().GetRuleFarmLand()[useIndex].NeedCount.ToString();
				}
				else if (lands.Count < rulefarm.LandLimit && useLands.Count == lands.Count)
				{
					obj.transform.Find("Sprite/sum").GetComponent<UILabel>().text = useLands.Count + "/" + rulefarm.LandLimit;
					obj.transform.Find("Sprite/cost").gameObject.SetActive(true);
				    obj.transform.Find("Sprite/name").localPosition += new Vector3(0, 20);
					obj.transform.Find("Sprite/cost/label").GetComponent<UILabel>().text = RuleData.GetInstance().GetRuleFarmLand()[useIndex].NeedCount.ToString();
					
					UI2DSprite sprite = obj.GetComponentInChildren<UI2DSprite>();
					
					sprite.sprite2D = GameSingleInstance.GetInstance().generateRoom.GetComponent<FarmRoom>().farmSprite.FirstOrDefault(c => c.name == "Land");

					SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 280, 240);

					// The purchase returns the new Build. It is added to farmInfo.Builds and
					// stored in a Param on this cell so BuildPress can read it.
					UIEventListener.Get(obj).onClick = delegate(GameObject newLand)
					{
						FarmService.CtosAction(3, 0, string.Empty, string.Empty, 0, 0, 0, string.Empty, delegate(object landBuild)
						{
							Build newBuild = landBuild as Build;
							SceneSingleInstance.GetInstance().farmInfo.Builds.Add(newBuild);
							Param landParam = obj.AddComponent<Param>();
							landParam.data = newBuild;

							BuildPress(obj);
						});
					};
				}
				else
				{
					Build build = lands.Where(c => c.BuildFlag != 2).FirstOrDefault();
					UI2DSprite sprite = obj.GetComponentInChildren<UI2DSprite>();
					
					sprite.sprite2D =  GameSingleInstance.GetInstance().generateRoom.GetComponent<FarmRoom>().farmSprite.FirstOrDefault(c => c.name == build.BuildCode);

					SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 280, 240);
					obj.transform.Find("Sprite/sum").GetComponent<UILabel>().text = useLands.Count + "/" + rulefarm.LandLimit;
					Param param = obj.AddComponent<Param>();
					param.data = build;
					UIEventListener.Get(obj).onClick = BuildPress;
				}
			}
			
			index++;
		}
		else
		{
			foreach (var build in builds)
			{
				// Builds with BuildFlag 1 and land builds are skipped. Builds with flag 2 show the
				// "using" marker and get no click handler. Cells sit 388 apart, so the third is at
				// x 776.
				if (build.BuildFlag == 1 || build.BuildType == 6001)
				{
					continue;
				}
				RuleBuildBase rlBuild = RuleData.GetInstance().GetBuild(build.BuildCode);
				
				GameObject obj = NGUITools.AddChild(gameObject, buildCell);
				obj.transform.localPosition = new Vector3(index * 388, 0);
				obj.GetComponentInChildren<UILabel>().text = rlBuild.BuildName;
				obj.transform.FindChild("using").gameObject.SetActive(build.BuildFlag == 2);
				
				Param param = obj.AddComponent<Param>();
				param.data = build;
				
				UI2DSprite sprite = obj.GetComponentInChildren<UI2DSprite>();

				if (build.BuildFlag != 2)
				{
					UIEventListener.Get(obj).onClick = BuildPress;
				}

				SceneSingleInstance.GetInstance().SetTexturePerfect(sprite, 280, 240);
				
				index++;
			}

			// The idle cell takes the slot after the last build.
			GameObject buildIdle = NGUITools.AddChild(transform.gameObject, buildIdleCell);
			buildIdle.transform.localPosition = new Vector3(index * 388, 0);
			UIEventListener.Get(buildIdle).onClick = OpenBuildShop;
		}
		// Puts the parent scroll view back to its start after the rebuild.
		GetComponentInParent<UIScrollView>().ResetPosition();
	}

	public void DeleteItems()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Reads the Build from the cell's Param and enters it with mode 1. Type 5004 is marked
	/// IsObstacles = 1. Land is created through FarmRoom's own CreateUserBuild, which needs
	/// generateRoom to be a FarmRoom. Every other build uses CreateUserBuild(build, 2), and the
	/// result is selected.
	/// </summary>
	private void BuildPress(GameObject obj)
	{
		Param param = obj.GetComponent<Param>();
		Build build = param.data as Build;
		GameSingleInstance.GetInstance().IntoBuild(build, 1);
		if (build.BuildType == 5004)
		{
			build.IsObstacles = 1;
		}
		ClosePanel();
		GameSingleInstance gsin = GameSingleInstance.GetInstance();

		if (build.BuildType == 6001)
		{
			gsin.playerOption.SelectedBuild((gsin.generateRoom as FarmRoom).CreateUserBuild(build));
		}
		else
		{
			gsin.playerOption.SelectedBuild(gsin.generateRoom.CreateUserBuild(build, 2));
		}
	}

	/// <summary>
	/// Runs the back button's onClick delegates as if it were clicked. Does nothing when no button
	/// is assigned.
	/// </summary>
	public void ClosePanel()
	{
		if (BackButton != null)
		{
			EventDelegate.Execute(BackButton.GetComponent<UIButton>().onClick);
		}
	}

	/// <summary>
	/// Opens the build shop under UI Root on the stored category. Its Back button also sends action
	/// 10 for UIStatus.FriendId, which replaces farmInfo.Builds with the returned list.
	/// </summary>
	private void OpenBuildShop(GameObject obj)
	{
		GameObject shop = Resources.Load("Prefab/UI/BuildingShop") as GameObject;
		GameObject ui = GameObject.Find("UI Root");
		
		GameObject shopMenu = NGUITools.AddChild(ui, shop);
		shopMenu.transform.Find("TopButtons/Back").GetComponent<UIButton>().onClick.Add(new EventDelegate(
			delegate()
			{
				FarmService.CtosAction(10, UIStatus.FriendId, string.Empty, string.Empty, 0, 0, 0, string.Empty, delegate(object farmObj)
				{
					SceneSingleInstance.GetInstance().farmInfo.Builds = farmObj as List<Build>;
				});
			}));
		shopMenu.name = "BuildShop";
		UIStatus.InBuildingShop = true; 
		
		ShopView shopView = shopMenu.GetComponent<ShopView>();
		if (shopView != null)
		{
			shopView.ChooseType(buildBigType, buildSubType);
		}
	}
}
