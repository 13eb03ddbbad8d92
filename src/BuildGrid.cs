/*
 * Fills a horizontally scrolling grid with cells, either for the player's owned builds (LoadItems)
 * or for shop goods (LoadGoods). Each cell sits 388 units right of the previous one and keeps its
 * backing object in a Param component. Clicking an owned build places it in the room through
 * GameSingleInstance. The trailing add cell opens the building shop preset to the types remembered
 * from the last LoadItems. In the shop one cell is highlighted at a time, tracked by
 * lastChooseObj, and the choice goes to ShopView.Preview on the BuildShop object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildGrid : MonoBehaviour {

	/// <summary>
	/// Remembered so the add cell can open the shop at the same category.
	/// </summary>
	private int 				buildBigType;
	private int					buildSubType;
	/// <summary>
	/// Cell whose "selected" child is currently shown; null until the first choice.
	/// </summary>
	private GameObject			lastChooseObj;
	
	// Use this for initialization
	void Start () {
	
	}

	public void LoadItems(List<Build> builds,int bigType,int subType){
		UnityEngine.Object buildCell = Resources.Load("Prefab/UI/BuildCell");
		UnityEngine.Object buildIdleCell = Resources.Load("Prefab/UI/BuildIdleCell");
		GameObject buildObj = buildCell as GameObject;
		GameObject buildIdleObj = buildIdleCell as GameObject;
		buildBigType = bigType;
		buildSubType = subType;
		int i = 0 ;
		// Cells are laid out by i*388, e.g. 3 builds sit at x = 0, 388, 776 and the add cell at
		// 1164.
		foreach(Build build in builds){
			RuleBuildBase baseBuild = RuleData.GetInstance().GetBuild(build.BuildCode);
			GameObject buildCellObj = NGUITools.AddChild(this.transform.gameObject, buildObj);
			buildCellObj.transform.localPosition =new Vector3(i*388,0);
			UILabel name = buildCellObj.GetComponentInChildren<UILabel>();
			name.text = baseBuild.BuildName;
			Transform used = buildCellObj.transform.FindChild("using");
			// Builds already placed in the editor show the "using" marker and get no click
			// handler, so they cannot be placed twice.
			used.gameObject.SetActive( build.BuildFlag == (int)BuildFlag.EditorBuild);
			UITexture tex = buildCellObj.GetComponentInChildren<UITexture>();
			AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetBuildIcon (build.BuildCode), tex, true);

			Param param = buildCellObj.AddComponent<Param>();
			param.data = build;
			if(build.BuildFlag != (int)BuildFlag.EditorBuild){
				UIEventListener.Get(buildCellObj).onClick = BuildPress;
			}
			i++;
		}
		GameObject buildAddObj = NGUITools.AddChild(this.transform.gameObject, buildIdleObj);
		buildAddObj.transform.localPosition =new Vector3(i*388,0);
		// Recalculates scroll bounds after all cells exist; requires a UIScrollView on a parent.
		this.GetComponentInParent<UIScrollView>().ResetPosition();
		UIEventListener.Get(buildAddObj).onClick = OpenBuildShop;
	}
	
	private void BuildPress(GameObject obj){
		Param param = obj.GetComponent<Param>();
		Build build = param.data as Build;
		// The Build stored in Param is marked as placed before the room instance is created, so
		// later loads treat it as in use.
		build.BuildFlag=(int)BuildFlag.EditorBuild;
		Transform buildTran = obj.transform.root.transform.Find ("BuildingEditor/Bottom_UI/Button_Tec/Sprite");
		if(buildTran!=null){
			// Fires the onClick delegates of the Button_Tec/Sprite button as if it were tapped.
			EventDelegate.Execute(buildTran.GetComponent<UIButton>().onClick);
		}
		GameSingleInstance singleInstance = GameSingleInstance.GetInstance ();
		singleInstance.playerOption.SelectedBuild (singleInstance.generateRoom.CreateUserBuild (build,(int)BuildFlag.EditorBuild));
	}
	
	private void OpenBuildShop(GameObject obj){
		UnityEngine.Object buildShopRes = Resources.Load("Prefab/UI/BuildingShop");
		GameObject buildShopObj = buildShopRes as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
		GameObject buildShop = NGUITools.AddChild(uiObj, buildShopObj);
		buildShop.name = "BuildShop";
		UIStatus.InBuildingShop = true;
		ShopView bs = buildShop.GetComponent<ShopView>();
		if(bs!=null){
			bs.ChooseType(buildBigType,buildSubType);
		}
	}

	public void LoadGoods(List<ShopInfo> shopInfos){
		UnityEngine.Object goodsRes = Resources.Load("Prefab/UI/Shop/BuildGoods");
		GameObject goodsObj = goodsRes as GameObject;
		int i =0;
		GameObject first=null;
		foreach(ShopInfo shopInfo in shopInfos){
			RuleBuildBase baseBuild = RuleData.GetInstance().GetBuild(shopInfo.ItemCode);
			GameObject buildCellObj = NGUITools.AddChild(this.transform.gameObject, goodsObj);
			buildCellObj.transform.localPosition =new Vector3(i*388,0);
			UILabel[] labels = buildCellObj.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels){
				if(label.name == "nameLab"){
					label.text = baseBuild.BuildName;
				}
				if(label.name == "priceLab"){
					// The special price is shown only when IsSpecial equals 1, otherwise the
					// normal buy price.
					label.text = shopInfo.IsSpecial == 1?shopInfo.SpeciaPrice+"":shopInfo.BuySprice+"";
				}
			}
			Transform newTran = buildCellObj.transform.FindChild("statusImg");
			Transform moneyTran = buildCellObj.transform.FindChild("priceImg");
			newTran.gameObject.SetActive(false);
			UISprite priceSprite = moneyTran.gameObject.GetComponent<UISprite>();
			// BuyType 2 shows the diamond icon; any other value shows the coin icon.
			priceSprite.spriteName = shopInfo.BuyType == 2?"ClothesShop_DiamondIcon":"ClothesShop_CoinIcon";

			UITexture tex = buildCellObj.GetComponentInChildren<UITexture>();
			AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetBuildIcon (shopInfo.ItemCode), tex, true);

			Param param = buildCellObj.AddComponent<Param>();
			param.data = shopInfo;
			UIEventListener.Get(buildCellObj).onClick = ChooseGoods;
			if(i==0){
				first = buildCellObj;
			}
			i++;
		}
		if(first!=null){
			// Invokes the first cell's OnClick through its UIEventListener, so the first good is
			// selected and previewed on load; an empty list skips this.
			List<EventDelegate> eds = new List<EventDelegate>();
			EventDelegate ed = new EventDelegate(first.GetComponent<UIEventListener>(),"OnClick");
			eds.Add(ed);
			EventDelegate.Execute(eds);
		}
		this.GetComponentInParent<UIScrollView>().ResetPosition();

	}

	private void ChooseGoods(GameObject obj){
		// Hides the previous highlight before marking the new cell.
		if(lastChooseObj!=null){
			lastChooseObj.transform.FindChild("selected").gameObject.SetActive(false);
		}
		lastChooseObj = obj;
		obj.transform.FindChild("selected").gameObject.SetActive(true);
		Param param = obj.GetComponent<Param>();
		ShopInfo shopInfo = param.data as ShopInfo;
		GameObject buildShopObj = GameObject.Find("BuildShop");
		if(buildShopObj!=null){
			ShopView bs = buildShopObj.GetComponent<ShopView>();
			if(bs!=null){
				bs.Preview(shopInfo);
			}
		}
	}

}
