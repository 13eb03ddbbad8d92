/*
 * Holds handlers wired to UI buttons across scenes: switching scenes, attaching prefabs under "UI
 * Root", and starting service requests whose callbacks build the resulting views. Several handlers
 * set static UIStatus flags and UIStatus.From before a scene change. ChangeMain later clears those
 * flags and returns to the scene stored in From. Windows are found again by the names given on
 * creation through GameObject.Find, so those names must stay consistent. Some handlers are gated
 * by EventClick.RegisterClick, and ShowDressShop releases the clothes guard once its response
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildClickFunc : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void BackScene(){
		// Loads the scene at build index 0 directly, not through SceneSingleInstance.ChangeScene.
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// obj is the sub-category bar; its first child must carry a UISlider, which is rewound to 0.
	/// </summary>
	public void Back (GameObject obj){
		obj.SetActive(false);
		//还原Slider的值
		(obj.transform.GetChild(0).GetComponent<UISlider>()).value=0;
		
		// The panel root depends on the shop flag, e.g. in the shop the path is
		// "BuildShop/Bottom_UI/Buttons".
		Transform buttons = obj.transform.root.transform.Find ((UIStatus.InBuildingShop?"BuildShop":"BuildingEditor")+"/Bottom_UI/Buttons");
		if(buttons!=null){
			buttons.gameObject.SetActive(true);
		}
		
		
		Transform details = obj.transform.root.transform.Find (UIStatus.InBuildingShop?"BuildShop/Furniture_2":"BuildingEditor/Furniture");
		if(details!=null){
			details.gameObject.SetActive(false);
		}
	}
	
	public void CloseCollider2D(BoxCollider2D collider2D){
		collider2D.enabled = false;
	}
	
	/// <summary>
	/// Re-enables room touching, clears the shop flag and destroys the BuildShop instance that
	/// OpenBuildShop created, then refreshes the money display.
	/// </summary>
	public void BuildShopBack(){
		SceneSingleInstance.GetInstance().touchRoom = true;
		UIStatus.InBuildingShop = false;
		GameObject buildShop = GameObject.Find("BuildShop");
		if(buildShop!=null){
			GameObject.Destroy(buildShop);
		}
		GameObject uiObj = GameObject.Find("UI Root");
		if(uiObj!=null){
			MainView mainView = uiObj.GetComponent<MainView>();
			if(mainView!=null){
				mainView.ChangeMoneyGold ();
			}
			// GameObject.Find skips inactive objects. When the editor's Button_Tec is not active,
			// the FarmBuildGrid panel is closed; otherwise its slider selection is reset.
			GameObject choose = GameObject.Find("UI Root/BuildingEditor/Bottom_UI/Button_Tec");
			if(choose==null){
				FindObjectOfType<FarmBuildGrid>().ClosePanel();
			}else{
				SliderController slider = choose.GetComponent<SliderController>();
				if(slider!=null){
					slider.ResetChoose();
				}
			}

		}
	}
	
	public void CloseTouchRoom(){
		SceneSingleInstance.GetInstance().touchRoom = false;
	}
	
	public void OpenTouchRoom(){
		SceneSingleInstance.GetInstance().touchRoom = true;
	}
	
	public void CloseAlert(){
		GameObject alert = GameObject.Find("AlertView");
		if(alert != null){
			Destroy(alert);
		}
	}
	
	public void EntryWorld(){
		// Builds are removed and unused assets unloaded before switching, so the World scene
		// starts without the house's resources.
		BuildResource.getInstance().RemoveBuilds();
		Resources.UnloadUnusedAssets();
		SceneSingleInstance.GetInstance ().ChangeScene ("World");
	}

	public void EntryHouse(){
		SceneSingleInstance.GetInstance ().ChangeScene ("Main");
	}
	
	public void OpenDressShopFromWorld(){
		UIStatus.InDressShop = true;
		UIStatus.From="World";
		// The request result is ignored; ShowDressShop only switches to the ClothesShop scene.
		ShopService.CtosAction(2,"","",this.ShowDressShop);
	}

    /// <summary>
    /// 从世界打开换装界面
    /// </summary>
	public void OpenClothesViewFromWorld(){
        // When RegisterClick returns false the handler does nothing. The clothes guard is released
        // in ShowDressShop after the service answers.
        if(EventClick.RegisterClick(EventClick.OpenClothesWin))
        {
            UIStatus.InPlayerDress = true;
            UIStatus.From = "World";
            // Clothes views use DressService and set InPlayerDress, while dress-shop handlers use
            // ShopService and InDressShop; all end in the same ClothesShop scene.
            DressService.CtosAction(2, "", "", this.ShowDressShop);
        }
    }

    /// <summary>
    /// 从房子打开换装界面
    /// </summary>
    public void OpenDressShopFromMain()
    {
        if (EventClick.RegisterClick(EventClick.OpenClothesWin))
        {
            UIStatus.InDressShop = true;
            UIStatus.From = "Main";
            ShopService.CtosAction(2, "", "", this.ShowDressShop);
        }
    }

    /// <summary>
    /// 从房子打开试衣间
    /// </summary>
    public void OpenClothesViewFromMain()
    {
        if (EventClick.RegisterClick(EventClick.OpenClothesWin))
        {
            UIStatus.InPlayerDress = true;
            UIStatus.From = "Main";
            DressService.CtosAction(2, "", "", this.ShowDressShop);
        }
    }

	public void OpenDiaryWin(){
        if (EventClick.RegisterClick(EventClick.OpenDiaryWin))
        {
            // The diary prefab is attached under UI Root and named DiaryView.
            UnityEngine.Object obj = Resources.Load("Prefab/UI/Diary/Diary");
            GameObject Diary = obj as GameObject;
            GameObject uiObj = GameObject.Find("UI Root");
            GameObject diary = NGUITools.AddChild(uiObj, Diary);
            diary.name = "DiaryView";
        }
	}
	
	public void OpenTaskView(){
        TaskService.CtosAction(1,string.Empty,this.ShowTaskView);
	}
	
	public void OpenSuccessView(){
        SuccessService.CtosAction(1,string.Empty, 0, this.ShowSuccessView);
	}
	
	//商店
	public void OpenBuildShop(){
		// Opens the shop without preselecting a type, unlike the add cell in BuildGrid, which
		// calls ShopView.ChooseType.
		SceneSingleInstance.GetInstance().touchRoom = false;
		UnityEngine.Object obj = Resources.Load("Prefab/UI/BuildingShop");
		GameObject BuildShop = obj as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
		GameObject buildShop = NGUITools.AddChild(uiObj, BuildShop);
		buildShop.name = "BuildShop";
		UIStatus.InBuildingShop = true;
	}

	private void ShowDressShop(object obj){
        EventClick.UnRegisterClick(EventClick.OpenClothesWin);
        SceneSingleInstance.GetInstance().ChangeScene("ClothesShop");
	}

	public void ShowTaskView(object obj){
		UnityEngine.Object TaskObj = Resources.Load("Prefab/UI/Task/Mission");
		GameObject Task = TaskObj as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
		GameObject task = NGUITools.AddChild(uiObj, Task);
		task.name = "TaskView";

		TaskView taskView = task.GetComponent<TaskView>();
		// The response must be a TaskService.TaskListResponse; LoadInfo receives both its body and
		// its linked body.
		TaskService.TaskListResponse taskList = obj as TaskService.TaskListResponse;
		taskView.LoadInfo(taskList.Body,taskList.LinkBody.Body);
	}

	public void ShowSuccessView(object obj){
		UnityEngine.Object successObj = Resources.Load("Prefab/UI/Success/Achievement");
		GameObject success = successObj as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
        GameObject successView = NGUITools.AddChild(uiObj, success);
		successView.name = "SuccessView";

		SuccessView _successView = successView.GetComponent<SuccessView>();
        // The success response is expected as a List<Success>.
        List<Success> successs = obj as List<Success>;
		_successView.LoadInfo(successs);
	}
	
	
	/// <summary>
	/// Relies on UIStatus.From having been set by one of the open handlers before the scene change.
	/// </summary>
	public void ChangeMain(){
		UIStatus.InDressShop = false;
		UIStatus.InFaceShop = false;
		UIStatus.InPlayerDress = false;
		SceneSingleInstance.GetInstance().ChangeScene(UIStatus.From);
	}

	public void EntryFriendHouse(){
        if (EventClick.RegisterClick(EventClick.EntryHouse))
        {
            // Clears LoadOwner and FriendId before reloading the Main scene.
            UIStatus.LoadOwner = false;
            UIStatus.FriendId = 0;
            SceneSingleInstance.GetInstance().ChangeScene("Main");
        }


	}
	
	public void BuyMoney(){
		UnityEngine.Object buyObj = Resources.Load("Prefab/Charge/Charge_Diamond");
		GameObject buyDiamond = buyObj as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
		GameObject buy = NGUITools.AddChild(uiObj, buyDiamond);
		buy.name = "BuyDiamondView";
	}
	
	public void BuyGold(){
		UnityEngine.Object goldObj = Resources.Load("Prefab/Charge/Charge_Coin");
		GameObject buyGold = goldObj as GameObject;
		GameObject uiObj = GameObject.Find("UI Root");
		GameObject buy = NGUITools.AddChild(uiObj, buyGold);
		buy.name = "BuyGoldView";
	}
	
	public void ActiveReward(UIInput input){
		string pwd = input.value;
		// Only an empty string is rejected locally; any other input, including spaces, goes to the
		// service.
		if(pwd == string.Empty){
			AlertHelper.ShowFloatAlert("请输入激活码");
			return;
		}
		ActiveCodeService.CtosAction((int)ActiveCodeMethodType.Reward,input.value,this.ActiveCallBack);
	}

    /// <summary>
    /// 激活码回调
    /// </summary>
    /// <param name="obj">Object.</param>
	private void ActiveCallBack(object obj){
		// On success the code entry window is destroyed and world dragging is turned back on.
		GameObject activeCode = GameObject.Find("ActiveCodeView");
		if(activeCode!=null){
			Destroy(activeCode);
		}
		GameObject uiObj = GameObject.Find("UI Root");
		if(uiObj!=null){
			MainView mainView = uiObj.GetComponent<MainView>();
			if(mainView!=null){
				mainView.OpenWorldDrag(true);
			}
		}
	}
	
	public void LoginOut(){
		// For logins whose GlobalVariable.COME contains this marker, the saved PlayerPrefs keys
		// are kept and GamePay switches accounts. Other logins delete the PlayerCode, Teach and
		// TeachFish keys. Both paths clear the same five UserData fields and go to Start.
		if(GlobalVariable.COME.Contains("mitemex")){
			UserData.Instance().OwnerInfo = null;
			UserData.Instance().FriendInfo = null;
			UserData.Instance().DressCloneData = null;
			UserData.Instance().BuildCloneData = null;
			UserData.Instance().FishInfos = null;
			GamePay.GetInstance().StartMiteMexSwitchAccount ();
			SceneSingleInstance.GetInstance().ChangeScene("Start");
			return;
		}
		PlayerPrefs.DeleteKey("PlayerCode");
		PlayerPrefs.DeleteKey("Teach");
		PlayerPrefs.DeleteKey("TeachFish");
		UserData.Instance().OwnerInfo = null;
		UserData.Instance().FriendInfo = null;
		UserData.Instance().DressCloneData = null;
		UserData.Instance().BuildCloneData = null;
		UserData.Instance().FishInfos = null;
		SceneSingleInstance.GetInstance().ChangeScene("Start");
	}

	public void ShowWinInfo(){
	}
}
