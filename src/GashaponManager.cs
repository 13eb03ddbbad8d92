/*
 * Runs a capsule-machine screen. InitGashaponItems builds a scrolling list of machines for one
 * category, and each ScrollObject reports the centred machine back through SetRuleEgg and
 * ResetTargetItem. Clicking the target opens a prize panel for that ruleEgg, whose play button
 * checks the balance and sends a play request. EggResponse then deducts the cost locally, hides
 * the screen and spawns the GashaponMachines prefab with this manager. Children 1 to 4 of this
 * transform are switched on and off as screen sections by index, so the prefab's child order must
 * stay fixed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using zlib;

/// <summary>
///  扭蛋机（最终数目）
/// </summary>
public class GashaponManager : MonoBehaviour {
	
	public Transform gashapons;
	public Transform scrollView;
	public Transform gashaponsTarget;
	public GameObject grid;
	
	public GameObject gashaponItems;
	public GameObject gashaponRight;
	public GameObject gashaponRight_Item;
	
	public GameObject GashaponMachines;

	public GameObject singleDialog;
 	
	//首次10次必出3星道具
	public int rewardNum = 0;

    /// <summary>
    /// Holds the first entry of the latest play response's reward list.
    /// </summary>
    public RewardInfo rewardInfo = null;

	
	public UISprite hot;
	public UISprite new_sprite;
	public UISprite cost;
	
	public UILabel cost_Label;
	
	public UILabel gold_Label;
	public UILabel money_Label;
	public UILabel beike_Label;
	
	/// <summary>
	///  是否刷新目标唯一ID
	/// </summary>
	public int rID;
	/// <summary>
	///  滑动之前的 位置（ScrollObject:state方法会使用）
	/// </summary>
	public float itemPosition_1;
	/// <summary>
	/// World y positions of the first five grid items, captured once on the first build;
	/// ScrollObject compares its container against these and the midpoints between them to choose a
	/// slide band.
	/// </summary>
	public float itemPosition_2;
	public float itemPosition_3; 
	public float itemPosition_4;
	public float itemPosition_5;
	
    /// <summary>
    /// Machine in focus, set by ScrollObject.State while scrolling and read by the panel, play and
    /// response handlers.
    /// </summary>
    public RuleEgg ruleEgg = null;
    /// <summary>
    /// Prize panel instance made on each target click; EggResponse destroys it directly, and
    /// rightTargetClick finds and destroys it by its object name.
    /// </summary>
    private Transform _gashaponRight = null;
    /// <summary>
    /// Current grid under scrollView; GridResponse and the init position capture read its children.
    /// </summary>
    private GameObject _grid = null;

    // Use this for initialization
    void Start ()
    {
        // Balances are shown once here; afterwards EggResponse only refreshes the label of the
        // currency that was spent.
        gold_Label.text =UserData.Instance().OwnerInfo.Player.PlayerGold.ToString();
        money_Label.text = UserData.Instance().OwnerInfo.Player.PlayerMoney.ToString();
        beike_Label.text = UserData.Instance().OwnerInfo.Player.Beike.ToString();
		UIEventListener.Get(gashaponsTarget.gameObject).onClick = gashaponsTargetClick;
		// Child 3 is the prize-panel section, and its first child is wired as the back button.
		UIEventListener.Get(transform.GetChild(3).GetChild(0).gameObject).onClick = rightTargetClick;
		// Category 1 with init true, so the five reference heights are taken from this first
		// build.
		InitGashaponItems(1, true);
	} 
	
	private void rightTargetClick(GameObject obj)
    {
        gashapons.gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        // Relies on the name given in gashaponsTargetClick; Unity's Destroy takes effect at the
        // end of the frame.
        Destroy(transform.GetChild(3).Find("Gashapon_Right2").gameObject);
    } 
	
	
	/// <summary>
	///  扭蛋机点击
	/// </summary>
	private void gashaponsTargetClick(GameObject obj)
    {
		// Clicks do nothing until scrolling has picked a machine that has a code.
		if(ruleEgg!=null && !string.IsNullOrEmpty(ruleEgg.ECode)){
			
			gashapons.gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(3).gameObject.SetActive(true);

            // The prize list depends on both the machine code and the player's sex.
            List<RuleEggReward> list = RuleData.GetInstance().GetEggReward(ruleEgg.ECode, UserData.Instance().OwnerInfo.Player.PlayerSex);
			
			_gashaponRight = NGUITools.AddChild(transform.GetChild(3).gameObject,this.gashaponRight).transform;

			_gashaponRight.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = "Gashapon_" + ruleEgg.ECode;
			_gashaponRight.gameObject.name = "Gashapon_Right2";
			UIEventListener.Get(_gashaponRight.GetChild(2).gameObject).onClick = GashaponRightButtonClick;
			
			
			Transform rightTransform = _gashaponRight.GetChild(1).GetChild(0);
			
			//图片
			List<UITexture> uites = rightTransform.GetComponentsInChildren<UITexture>().ToList();
			//网格
			List<UIGrid> grids = rightTransform.GetComponentsInChildren<UIGrid>().ToList();
			
			int count = list.Count;
			// The first UIGrid found is dropped so the remaining grids are indexed in step with
			// uites, one pair per prize.
			grids.RemoveAt(0);
			
			if(count > 16){
				// Layout assumes the prefab holds 16 prize slots and each added item adds 4 more;
				// 17 prizes gives (17-17)/4+1 = 1 extra item, 20 also gives 1, 21 gives 2.
				for (int i = 0,length = (count - 17)/4 + 1; i < length; i++) {
                    GameObject item = NGUITools.AddChild(rightTransform.gameObject, gashaponRight_Item);
					
					uites.AddRange( item.GetComponentsInChildren<UITexture>().ToList());
					grids.AddRange( item.GetComponentsInChildren<UIGrid>().ToList() );
				}
				
			}
			
			// Needs at least list.Count entries in both uites and grids; each prize image is
			// loaded asynchronously at 166 by 140.
			for (int i = 0; i < list.Count; i++) {
				AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetEgg(list[i].RewardCode, list[i].ItemType), uites[i], 166,140);
                UIGrid grid = grids[i];
                sbyte num = list[i].Good;
                // Inclusive bound: Good = 2 turns on children 0, 1 and 2 of the grid, which is
                // three star icons.
                for (int j = 0; j <= num; j++)
                {
                    grid.GetChild(j).gameObject.SetActive(true);
                }
			}
			
			// NeedType is matched against both a numeric and a word code, and the same three pairs
			// are used everywhere in this file.
			if(ruleEgg.NeedType == "1" || ruleEgg.NeedType =="Gold"){
				_gashaponRight.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "ClothesShop_CoinIcon";
				transform.GetChild(3).Find ("CostLabel").GetComponent<UISprite>().spriteName = "ClothesShop_Coins";
				transform.GetChild(3).Find ("CostLabel").GetChild(1).GetComponent<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerGold.ToString();
			}else if(ruleEgg.NeedType == "2" || ruleEgg.NeedType =="Money"){
				_gashaponRight.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "ClothesShop_DiamondIcon";
				transform.GetChild(3).Find ("CostLabel").GetComponent<UISprite>().spriteName = "ClothesShop_Diamonds";
				transform.GetChild(3).Find ("CostLabel").GetChild(1).GetComponent<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerMoney.ToString();
				// Only the diamond type asks the server for the ten-play counter; EggInfoResponse
				// fills in the hint label.
				EggService.CtosAction(2, ruleEgg.ECode,EggInfoResponse);
			}else if(ruleEgg.NeedType == "3" || ruleEgg.NeedType =="Beike"){
				_gashaponRight.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "Shop_Beike_ICON";
				transform.GetChild(3).Find ("CostLabel").GetComponent<UISprite>().spriteName = "Shop_Beike";
				transform.GetChild(3).Find ("CostLabel").GetChild(1).GetComponent<UILabel>().text = UserData.Instance().OwnerInfo.Player.Beike.ToString();
			}
			
			int eggNum = ruleEgg.NeedCount;
			// The special price applies only while now is strictly between SpecialStart and
			// SpecialEnd, and only when IsSpecial is 1.
			if(ruleEgg.IsSpecial == 1 && DateTime.Parse(ruleEgg.SpecialStart) < DateTime.Now && DateTime.Parse(ruleEgg.SpecialEnd) > DateTime.Now){
				eggNum = ruleEgg.SpecialCount;
			}
			
			_gashaponRight.transform.GetChild(2).GetComponentInChildren<UILabel>().text = "抽取:" + eggNum.ToString();
		}
	}
	
	/// <summary>
	///  扭蛋按钮
	/// </summary>
	private void GashaponRightButtonClick(GameObject obj)
    {
		
		int eggNum = ruleEgg.NeedCount;
		if(ruleEgg.IsSpecial == 1 && DateTime.Parse(ruleEgg.SpecialStart) < DateTime.Now && DateTime.Parse(ruleEgg.SpecialEnd) > DateTime.Now){
			eggNum = ruleEgg.SpecialCount;
		}

		// On a shortfall, NeedEggCount has already shown an alert, so no request is sent.
		if (!NeedEggCount(eggNum)) {
			return;
		}

		// EggResponse runs when the server answers this play request.
		EggService.CtosAction((int)EggType.Play, ruleEgg.ECode,EggResponse);
	} 
	
	/// <summary>
	///  扭蛋需要金币判断
	/// </summary>
	private bool NeedEggCount(int num)
    {
		// A NeedType that matches none of the three pairs passes without any balance check.
		if(ruleEgg.NeedType == "1" || ruleEgg.NeedType =="Gold")
        {
			if(num > UserData.Instance().OwnerInfo.Player.PlayerGold)
            {
				AlertHelper.ShowAlert("您的金币不足，是否购买金币", BuyGold, null);
				return false;
			}
		}
        else if(ruleEgg.NeedType == "2" || ruleEgg.NeedType == "Money")
        {
			if(num > UserData.Instance().OwnerInfo.Player.PlayerMoney)
            {
				AlertHelper.ShowAlert("您的钻石不足，是否购买钻石", BuyMoney, null);
				return false;
			}
		}
        else if (ruleEgg.NeedType == "3" || ruleEgg.NeedType == "Beike")
        {
			if(num > UserData.Instance().OwnerInfo.Player.Beike)
            {
				// The Beike alert has no purchase callback, unlike the gold and diamond alerts.
				AlertHelper.ShowAlert("您的贝壳币不足，是否购买贝壳币", null, null);
				return false;
			}
		}
		
		return true;
	}
	
	public void BuyMoney()
    {
        // Used as the confirm callback of the diamond shortage alert; the purchase view is
        // attached under the "UI Root" object.
        GameObject prefab = Resources.Load("Prefab/Charge/Charge_Diamond") as GameObject;
        GameObject uiRoot = GameObject.Find("UI Root");
		GameObject buyDiamondView = NGUITools.AddChild(uiRoot, prefab);
        buyDiamondView.name = "BuyDiamondView";
	}
	
	public void BuyGold()
    {
        // Same as BuyMoney, but for the coin purchase view.
        GameObject prefab = Resources.Load("Prefab/Charge/Charge_Coin") as GameObject;
        GameObject uiRoot = GameObject.Find("UI Root");
		GameObject buyGoldView = NGUITools.AddChild(uiRoot, prefab);
        buyGoldView.name = "BuyGoldView";
	}

	/// <summary>
	///  扭蛋协议
	/// </summary>
	public void EggResponse(object obj)
    {
		// Expects a List<RewardInfo> with at least one entry; only the first entry is kept.
		List<RewardInfo> rewards = obj as List<RewardInfo>;
		rewardInfo = rewards[0];

		// The cost is worked out again here, with the same window test used at click time.
		int eggNum = ruleEgg.NeedCount;
		if(ruleEgg.IsSpecial == 1 && DateTime.Parse(ruleEgg.SpecialStart) < DateTime.Now && DateTime.Parse(ruleEgg.SpecialEnd) > DateTime.Now){
			eggNum = ruleEgg.SpecialCount;
		}
		
		if(ruleEgg.NeedType == "1" || ruleEgg.NeedType =="Gold"){
			UserData.Instance().OwnerInfo.Player.PlayerGold -= eggNum;
			gold_Label.text = UserData.Instance().OwnerInfo.Player.PlayerGold.ToString();
		}else if(ruleEgg.NeedType == "2" || ruleEgg.NeedType =="Money"){
			UserData.Instance().OwnerInfo.Player.PlayerMoney -= eggNum;
			money_Label.text = UserData.Instance().OwnerInfo.Player.PlayerMoney.ToString();
			
			//扭蛋数目
			++rewardNum;
			if(rewardNum == 10)
				rewardNum = 0;
		}else if(ruleEgg.NeedType == "3" || ruleEgg.NeedType =="Beike"){
			UserData.Instance().OwnerInfo.Player.Beike -= eggNum;
			beike_Label.text = UserData.Instance().OwnerInfo.Player.Beike.ToString();
		}
		
		// Hides sections 1 to 4, including the prize-panel section.
		OnAndOFFGashapon(false);

        if (_gashaponRight != null)
        {
            Destroy(_gashaponRight.gameObject);
            // The prize panel is replaced by the GashaponMachines prefab, whose first child
            // receives this manager.
            GameObject machines = NGUITools.AddChild(this.gameObject, GashaponMachines);
            machines.transform.GetChild(0).GetComponent<GashaponMachines>().SetGashaponManager(this);
        }
	}
	
	/// <summary>
	///  查询第十次扭蛋协议
	/// </summary>
	public void EggInfoResponse(object obj)
    {
		// The response is parsed from its string form and also stored in rewardNum. For example, 7
		// makes the label ask for 3 more draws, and 10 says this draw is guaranteed a 3-star item.
		int num = int.Parse(obj.ToString());
		rewardNum = num;
		if(num == 10)
        {
			_gashaponRight.transform.GetChild(3).GetComponent<UILabel>().text = "本次必获得3星道具";
		} 
        else 
        {
            _gashaponRight.transform.GetChild(3).GetComponent<UILabel>().text = "再抽" + (10 - num) + "必获得3星道具";
		}
        _gashaponRight.transform.GetChild(3).gameObject.SetActive(true);
	}

    private void GashaponClick(GameObject obj)
    {
        // The clicked object's name must parse as the category number passed to GetEggs.
        InitGashaponItems(int.Parse(obj.name));
    }
	
	/// <summary>
	///  初始化扭蛋
	/// </summary>
	public void InitGashaponItems(int num, bool init = false)
    {
		if(scrollView.childCount > 0){
			// The old grid is child 0. Its Destroy is deferred, so it still exists this frame
			// beside the new grid.
			Destroy(scrollView.GetChild(0).gameObject);
		}
        
		ScrollViewAnimation animan = scrollView.GetComponent<ScrollViewAnimation>();
        // Drops the State subscriptions of the old items before they go away.
        animan.ResetScrollStatusDelegate();
        List<RuleEgg> list = RuleData.GetInstance().GetEggs(num);
        _grid = NGUITools.AddChild(scrollView.gameObject, grid);
        _grid.transform.localPosition = new Vector3(900, 0, 0);

		//第一次创建 如果大于5个 则创建多余个
		int addCount = 0;
		// For 8 eggs, 3 items are added; for 4 eggs, 4 are added.
		if(list.Count > 5){
			addCount = list.Count-5;
		}else{
			addCount = list.Count;
		}
			
		for (int i = 0; i < addCount; i++) {
            NGUITools.AddChild(_grid, gashaponItems);			
		}
		
		for (int i = 0; i < _grid.transform.childCount; i++)
        {
			ScrollObject item = _grid.transform.GetChild(i).GetChild(0).GetComponent<ScrollObject>();
            item.SetGashaponManager(this);
            // Items beyond the egg list keep a null ruleEgg, and ScrollObject shows its ND000
            // placeholder sprites for them.
            if (i < list.Count)
            {
                item.ruleEgg = list[i];
            }
        }
        UIGrid uigrid = _grid.GetComponent<UIGrid>();
        // GridResponse runs after UIGrid repositions the children, and that is what starts the
        // per-frame scroll updates.
        uigrid.onReposition = GridResponse;
        uigrid.enabled = true;
		
		
		if (init)
        {
            // Requires at least five children in the grid on the init build.
            itemPosition_1 = _grid.transform.GetChild(0).position.y;
            itemPosition_2 = _grid.transform.GetChild(1).position.y;
            itemPosition_3 = _grid.transform.GetChild(2).position.y;
            itemPosition_4 = _grid.transform.GetChild(3).position.y;
            itemPosition_5 = _grid.transform.GetChild(4).position.y;
        }
        // Subscribes every item's State to the animation delegate.
        animan.InitScrollItems(_grid.transform);
    }
	
	/// <summary>
	///  网格重排后
	/// </summary>
	private void GridResponse()
    {
        Vector3 position = Vector3.zero;
        // Shifts the inner child of items 1 to 3 left by 70. This matches the 70 that ScrollObject
        // spreads over one item spacing through slideRate.
        for (int i = 1; i < 4; i++)
        {
            position = _grid.transform.GetChild(i).GetChild(0).localPosition;
            position.x -= 70;
            _grid.transform.GetChild(i).GetChild(0).localPosition = position;
        }
		// From here on, ScrollViewAnimation.Update calls every State each frame.
		scrollView.GetComponent<ScrollViewAnimation>().scroll = true;
    }
	
	
	/// <summary>
	///  扭蛋开关
	/// </summary>
	public void OnAndOFFGashapon(bool value)
    {
        // True shows sections 1, 2 and 4 and keeps the prize panel (section 3) hidden; false hides
        // all four.
        if (value)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	///  设置目标扭蛋机
	/// </summary>
	public void SetRuleEgg(RuleEgg egg)
    {
        ruleEgg = egg;
    }
	
	
	/// <summary>
	///  销毁扭蛋机集合
	/// </summary>
	public void DestroyItems()
    {
        scrollView.GetComponent<UIScrollView>().ResetPosition();
        ScrollViewAnimation animan = scrollView.GetComponent<ScrollViewAnimation>();
        // Clears the delegate before the grid is destroyed, so Update stops calling State on items
        // that are being removed.
        animan.ResetScrollStatusDelegate();

		if(scrollView.childCount > 0){
			Destroy(scrollView.GetChild(0).gameObject);
		}
		
	}

    /// <summary>
	///  重置目标扭蛋机
	/// </summary>
	public void ResetTargetItem(RuleEgg egg)
    {
        // ScrollObject compares rID with its own EId, so it only reassigns the target when the
        // focused machine changes.
        rID = egg.EId;
        ruleEgg = egg;
	}
}
