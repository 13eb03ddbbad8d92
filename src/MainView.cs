/*
 * Runs the world-map screen. Start looks up the bottom-bar buttons, right-panel buttons and world
 * buildings by hierarchy path and binds each one to a click handler. It also stores the screen
 * size, schedules the music, asks FriendService for players and asks SuccessService whether to
 * flag the achievement button. LoadPlayers spawns avatars on the WorldPathFinding grid: up to five
 * others, which wander at random, and the owner, who walks to clicked land through MapClick and
 * Move. Most handlers unload unused assets first. They then either add a prefab under "UI Root"
 * and disable world dragging, or pass a request or scene change through EventClick.RegisterClick,
 * whose callback later calls UnRegisterClick with the same key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class MainView : MonoBehaviour {
	/// <summary>
	/// The local user's avatar, assigned in LoadPlayers when a spawned PlayerId matches the
	/// owner's; MapClick ignores clicks while this is null.
	/// </summary>
	public PlayerMove_New OwnerPlayer;
	public WorldPathFinding WorldPathFinding;
	
	public Transform land;
    public Transform house;
    public UIWidget widget;
    public Animation finger;
    /// <summary>
    /// Holds only non-owner avatars; LoadPlayers stops and destroys them and builds a new list, and
    /// Shield pauses or resumes them.
    /// </summary>
    public List<PlayerMove_New> PlayerMoveNews;
    /// <summary>
    /// Every spawned avatar, the owner included, in spawn order; loadPlayerDress consumes it from
    /// the front.
    /// </summary>
    public List<PlayerMove_New> PlayerMove_Dress;
    /// <summary>
    /// Found lazily and cached by OpenWorldDrag.
    /// </summary>
    private WorldDrag worldDrag;
    /// <summary>
    /// Roster rebuilt on each LoadPlayers call: the first few friends followed by the owner.
    /// </summary>
    private List<PlayerInfo> players;
    private void Start() {
        Resources.UnloadUnusedAssets();

        //Find Bottom Button
        Transform taskTransform = transform.FindChild("Main/Task");
        Transform clothesTransform = transform.FindChild("Main/Clothes");
        Transform houseTransform = transform.FindChild("Main/House");
        Transform friendTransform = transform.FindChild("Main/Friend");
        Transform rotaryTransform = transform.FindChild("Main/Rotary");
		// Looked up so it can be bound and then hidden at the end of Start.
		Transform activeTransform91wan = transform.FindChild("Main/91wan");
        Transform shengdanTransform = transform.FindChild("Main/ShengDan");
        Transform jindanTransform = transform.FindChild("Main/JinDan");
        Transform yuandanTransform = transform.FindChild("Main/YuanDan");

        Transform Menus = transform.FindChild("Right/Sprite/Container/Grid/line1/UserInfo");
        Transform Success = transform.FindChild("Right/Sprite/Container/Grid/line4/Success");
        Transform Shop = transform.FindChild("Right/Sprite/Container/Grid/line3/Shop");
        Transform Friend = transform.FindChild("Right/Sprite/Container/Grid/line3/Friend");
        Transform Fishing = transform.FindChild("Right/Sprite/Container/Grid/line1/Fishing");
        Transform Diary = transform.FindChild("Right/Sprite/Container/Grid/line3/Diary");
        Transform ActiveButton = transform.FindChild("Right/Sprite/Container/Grid/line2/active");
        // Only this lookup is checked for null, so its click is bound only when the child exists.
        Transform withdraw = transform.FindChild("Right/Sprite/Container/Grid/line2/center");//新加的提现按钮
        Transform bugMoney = transform.FindChild("Main/Diamond/Pay");
        Transform bugGold = transform.FindChild("Main/Coins/Pay");
        Transform Egg = transform.FindChild("Right/Sprite/Container/Grid/line1/Egg");
        Transform payTransform = transform.FindChild("Right/Sprite/Container/Grid/line4/Pay");
        Transform Sysconfig = transform.FindChild("Right/Sprite/Container/Grid/line4/SysConfig");

        //Find House Transform
        Transform myTransform = house.Find("_MyHouse");
        Transform sendTransform = house.Find("_SendHouse");
        Transform fishingTransform = house.Find("_Fishing");
        Transform gameTransform = house.Find("_GameHouse");
        Transform shopTransform = house.Find("_ShopHouse");
        Transform eggTransform = house.Find("_EggHouse");

        //Bind Click
        UIEventListener.Get(Menus.gameObject).onClick = ShowUserView;//Menus
        UIEventListener.Get(taskTransform.gameObject).onClick = OpenTaskWin;
        UIEventListener.Get(Shop.gameObject).onClick = OpenShopWin;
        UIEventListener.Get(clothesTransform.gameObject).onClick = OpenClothesWin;
        UIEventListener.Get(Success.gameObject).onClick = OpenSuccessWin;
        UIEventListener.Get(Fishing.gameObject).onClick = OpenFishingWin;
        UIEventListener.Get(friendTransform.gameObject).onClick = OpenFriendWin;
        UIEventListener.Get(Diary.gameObject).onClick = OpenDiaryWin;
        UIEventListener.Get(rotaryTransform.gameObject).onClick = TurntableClick;
        UIEventListener.Get(activeTransform91wan.gameObject).onClick = Wan91ActivityClick; 
        UIEventListener.Get(ActiveButton.gameObject).onClick = ActiveCodeClick;//Active
        if (withdraw != null)
        {
            UIEventListener.Get(withdraw.gameObject).onClick = CenterClick;
        }
        // The bottom-bar House and right-panel Friend buttons use the "2" variants, which enter
        // the same scenes without playing the building animation.
        UIEventListener.Get(houseTransform.gameObject).onClick = EntryHouse2;
        UIEventListener.Get(Friend.gameObject).onClick = EntryFriendHouse2;
        UIEventListener.Get(myTransform.gameObject).onClick = EntryHouse;
        UIEventListener.Get(sendTransform.gameObject).onClick = EntryFriendHouse;//mySendHouse
        UIEventListener.Get(fishingTransform.gameObject).onClick = EntryFishing;
        UIEventListener.Get(gameTransform.gameObject).onClick = EntryGame;
        UIEventListener.Get(shopTransform.gameObject).onClick = EntryShop;
        UIEventListener.Get(eggTransform.gameObject).onClick = EggClick;
        UIEventListener.Get(Egg.gameObject).onClick = EggButtonClick;
        UIEventListener.Get(bugMoney.gameObject).onClick = BuyMoney;
        UIEventListener.Get(bugGold.gameObject).onClick = BuyGold;
        // The right-panel Pay button shares BuyMoney with the diamond Pay button.
        UIEventListener.Get(payTransform.gameObject).onClick = BuyMoney;
        UIEventListener.Get(Sysconfig.gameObject).onClick = OpenSysConfig;


        //Set World Bound
        SceneSingleInstance.GetInstance().ScreenWidth = widget.width;
        SceneSingleInstance.GetInstance().ScreenHeight = widget.height;

        //Load Music
        Invoke("LoadMusic", 1);

        //Get Players
        GetPlayers();

        //Success Enable
        SuccessService.CtosAction(4, string.Empty, 0, SuccessEnableReward);

        UIEventListener.Get(land.gameObject).onClick = MapClick;
        // Fills the coin and diamond labels from the owner's current data.
        ChangeMoneyGold();
		// Both buttons stay in the hierarchy but are hidden once their clicks are bound.
		activeTransform91wan.gameObject.SetActive(false);
		jindanTransform.gameObject.SetActive(false);
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Writes the owner's gold and diamond counts into the first UILabel under Main/Coins and
    /// Main/Diamond; it is public so other views can refresh the counters after a purchase.
    /// </summary>
    public void ChangeMoneyGold()
    {
        // Appending string.Empty turns the number into label text, for example 1200 becomes
        // "1200".
        transform.FindChild("Main/Coins").GetComponentInChildren<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerGold + string.Empty;
        transform.FindChild("Main/Diamond").GetComponentInChildren<UILabel>().text = UserData.Instance().OwnerInfo.Player.PlayerMoney+ string.Empty;
    }
    /// <summary>
    /// Called only through Invoke by its name, so renaming it breaks both Start and CancelInvokes.
    /// </summary>
    private void LoadMusic() {
        SoundManager.GetInstance().SetMusic(SoundManager.GetInstance().mainMusic, true);
    }
    private void GetPlayers() {
        FriendService.CtosAction(8, 0, string.Empty, 9, 0, 0, 0, LoadPlayers);
    }
    /// <summary>
    /// Convert.ToInt32 accepts a boxed number or numeric string: 1 enables the badge, while 0 or 2
    /// disable it, and a null reply converts to 0.
    /// </summary>
    private void SuccessEnableReward(object obj) {
        //Find Enable
        int indicator = Convert.ToInt32(obj);

        EnableRewardSuccess(indicator==1);
    }
    public void EnableRewardSuccess(bool enable) {
        transform.FindChild("Right/Sprite/Container/Grid/line4/Success/RedCircle").gameObject.SetActive(enable);
    }
    /// <summary>
    /// Cancels only calls scheduled with Invoke under these two names; the dress and house handlers
    /// call it before leaving the world screen.
    /// </summary>
    public void CancelInvokes() {
        this.CancelInvoke("LoadMusic");
        this.CancelInvoke("GetPlayers");
    }

    /// <summary>
    /// Uses the first WorldDrag in the scene, looked up once, so one must exist before any handler
    /// calls this.
    /// </summary>
    public void OpenWorldDrag(bool open) {
        if (worldDrag == null) {
            worldDrag = GameObject.FindObjectOfType<WorldDrag>();
        }
        worldDrag.enabled = open;
    }
    private void OpenTaskWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        // The task list is requested only when RegisterClick returns true; ShowTaskView releases
        // the same key.
        if (EventClick.RegisterClick(EventClick.OpenTaskWin)) {
            TaskService.CtosAction(1, string.Empty, ShowTaskView);
        }
    }
    /// <summary>
    /// Rebuilds all avatars from the friend reply; calling it again replaces the previous non-owner
    /// avatars instead of stacking more.
    /// </summary>
    private void LoadPlayers(object datas) {
        players = new List<PlayerInfo>();
        List<PlayerInfo> infos = datas as List<PlayerInfo>;
        // Takes at most the first five entries: 8 friends give 5 plus the owner, so 6 avatars, and
        // 3 friends give 4.
        for (int i = 0, j = Math.Min(5, infos.Count); i < j; i++) {
            players.Add(infos[i]);
        }
        // The owner is appended last, so it is spawned even when the reply list is empty.
        players.Add(UserData.Instance().OwnerInfo);
        // Old wanderers are stopped before Destroy so their movement ends before the lists are
        // replaced.
        if (PlayerMoveNews != null) {
            foreach (PlayerMove_New playerMove in PlayerMoveNews) {
                playerMove.Stop();
                Destroy(playerMove.gameObject);
            }
        }

        PlayerMoveNews = new List<PlayerMove_New>();
        PlayerMove_Dress = new List<PlayerMove_New>();


        // The loading overlay covers the whole spawn loop and is closed after the last avatar.
        AlertHelper.ShowLoading();

        // One-based spawn counter used only for the depth offset below.
        int cout = 0;
        foreach (PlayerInfo info in players) {
            cout++;
            // An idle point is taken for every avatar, and the owner's is then replaced with the
            // fixed grid point (17, 0).
            IPoint ip = WorldPathFinding.GetIdlePoint();
            if (info.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId) {
                ip = new IPoint(17, 0);
            }
            Vector3 vector3 = WorldPathFinding.GetPointPos(ip);
            // Instantiates the playerPrefab field declared at the end of the class.
            GameObject obj = Instantiate(playerPrefab, vector3, Quaternion.identity) as GameObject;
            //Set HUD
            PlayerHUD playerHud = obj.AddComponent<PlayerHUD>();
            // The last HUDInit argument is true only for the owner's avatar.
            if (info.Player.PlayerId != UserData.Instance().OwnerInfo.Player.PlayerId) {
                playerHud.HUDInit(info.Player.NickName, widget.width, widget.height, false);
            }
            else {
                playerHud.HUDInit(info.Player.NickName, widget.width, widget.height, true);
            }
            // For example, PlayerId 42 gives "Player_42".
            obj.name = "Player_" + info.Player.PlayerId;

            PlayerMove_New playerMove = obj.AddComponent<PlayerMove_New>();
            playerMove.SetPosition(vector3);
            playerMove.animator_FM = obj.transform.FindChild("GameObject/DR").GetComponent<Animator>();
            playerMove.animator_BM = obj.transform.FindChild("GameObject/UL").GetComponent<Animator>();
            playerMove.Scene = SceneEnum.World;
            playerMove.Scale = 0.4f;
            playerMove.Fs = info.Player.PlayerFs;
            playerMove.DressList = info.DresseList;
            playerMove.LoadDress();
            playerMove.WorldPath = WorldPathFinding;

            // Each avatar's visual child gets its own z offset: the first is at -0.005 and the
            // sixth at -0.03, so overlapping sprites get distinct depths.
            obj.transform.FindChild("GameObject").localPosition = new Vector3(0, 0, -0.005f * cout);
            // The DR child is mirrored by a negative x scale at the same 0.4 size as Scale.
            obj.transform.FindChild("GameObject/DR").localScale = new Vector3(-0.4f, 0.4f, 1);
            if (info.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId) {
                playerMove.Owner = true;
                OwnerPlayer = playerMove;
            }
            else {
                playerMove.Owner = false;
                // Non-owners start wandering over the floor points within the grid's height and
                // width; the owner moves only through MapClick.
                playerMove.RandomMove(WorldPathFinding.floorPointList, WorldPathFinding.Height, WorldPathFinding.Width);
                PlayerMoveNews.Add(playerMove);
            }
            PlayerMove_Dress.Add(playerMove);
            //Set Params


            Param param = obj.AddComponent<Param>();
            param.data = info;
            // Every avatar, the owner included, opens the friend dialog when clicked.
            UIEventListener.Get(obj.gameObject).onClick = LookPlayer;
        }
        AlertHelper.CloseLoading();
    }


    /// <summary>
    /// Each call loads the dress of the front avatar and removes it, so repeated calls go through
    /// the list one by one and stop once it is empty or null.
    /// </summary>
    private void loadPlayerDress() {
        if (PlayerMove_Dress == null || PlayerMove_Dress.Count == 0) {
            return;
        }
        PlayerMove_Dress[0].LoadDress();
        PlayerMove_Dress.RemoveAt(0);
    }

    /// <summary>
    /// Reads the PlayerInfo stored by LoadPlayers and shows it in a Friend_Dialog, first with
    /// LoadInfo (second argument null) and then with the dress list.
    /// </summary>
    private void LookPlayer(GameObject obj) {
        OpenWorldDrag(false);
        PlayerInfo info = obj.GetComponent<Param>().data as PlayerInfo;
        GameObject detail = Resources.Load("Prefab/UI/Friend/Friend_Dialog") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, detail);
        FriendDetail fd = view.GetComponent<FriendDetail>();
        fd.LoadInfo(info, null);

        fd.LoadDress(info.DresseList, info.Player);
    }
    /// <summary>
    /// Opens the friend list only when its click key registers, and disables world dragging.
    /// </summary>
    private void OpenFriendWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        if (EventClick.RegisterClick(EventClick.OpenFriendWin)) {
            GameObject detail = Resources.Load("Prefab/UI/Friend/Friend") as GameObject;
            GameObject ParentObject = GameObject.Find("UI Root");
            GameObject view = NGUITools.AddChild(ParentObject, detail);
            view.name = "FriendView";
            OpenWorldDrag(false);
        }
    }

    private void OpenDiaryWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        if (EventClick.RegisterClick(EventClick.OpenDiaryWin)) {
            GameObject diary = Resources.Load("Prefab/UI/Diary/Diary") as GameObject;
            GameObject ParentObject = GameObject.Find("UI Root");
            GameObject view = NGUITools.AddChild(ParentObject, diary);
            view.name = "DiaryView";
            OpenWorldDrag(false);
        }

    }

	/// <summary>
	/// Unlike most windows, the settings window is not gated by EventClick.
	/// </summary>
	private void OpenSysConfig(GameObject obj)
	{
		Resources.UnloadUnusedAssets();
		GameObject config = Resources.Load("Prefab/UI/Settings/Settings") as GameObject;
		GameObject ParentObject = GameObject.Find("UI Root");
		GameObject view = NGUITools.AddChild(ParentObject, config);
		view.name = "SettingView";
		OpenWorldDrag(false);
	}

	/// <summary>
	/// Toggles on the button's current sprite: "WorldUI_Blocked" becomes "WorldUI_BlockedCancel"
	/// and stops all wanderers, and any other sprite name switches back and resumes them.
	/// </summary>
	private void Shield(GameObject obj) {
        //Check State
        string sprite = obj.GetComponent<UISprite>().spriteName;
        if (sprite == "WorldUI_Blocked") {
            obj.GetComponent<UISprite>().spriteName = "WorldUI_BlockedCancel";
            foreach (PlayerMove_New playerMove in PlayerMoveNews) {
                playerMove.Stop();
            }
            // Cancels every pending Invoke on this component, including a LoadMusic still waiting.
            this.CancelInvoke();
        }
        else {
            obj.GetComponent<UISprite>().spriteName = "WorldUI_Blocked";
            foreach (PlayerMove_New playerMove in PlayerMoveNews) {
                playerMove.Recovery();
            }
        }
    }

    private void OpenGame(GameObject obj) {
    }
    //Open Shop of build
    private void OpenBuildShop(GameObject obj) {
        Resources.UnloadUnusedAssets();
        ShowRight(false);
        GameObject chooseShop = GameObject.Find("ChooseShopView");
        if (chooseShop != null) {
            Destroy(chooseShop);
        }
        GameObject prefab = Resources.Load("Prefab/UI/BuildingShop") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, prefab);
        view.name = "BuildShop";
        UIStatus.InBuildingShop = true;
    }

    /// <summary>
    /// Shares the OpenClothesWin key, which ShowDressShop releases; the flags are set so only
    /// InDressShop is true.
    /// </summary>
    private void OpenDressShop(GameObject obj) {//Dressshop
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.OpenClothesWin)) {
            UIStatus.InDressShop = true;
            UIStatus.InFaceShop = UIStatus.InPlayerDress = false;
            UIStatus.From = "World";
            // ShopService action 2 loads the dress shop, and OpenFaceShop sends action 5 with the
            // same callback.
            ShopService.CtosAction(2, string.Empty, string.Empty, ShowDressShop);
        }
    }
    private void OpenFaceShop(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.OpenClothesWin)) {
            UIStatus.InFaceShop = true;
            UIStatus.InDressShop = UIStatus.InPlayerDress = false;
            UIStatus.From = "World";
            ShopService.CtosAction(5, string.Empty, string.Empty, ShowDressShop);
        }
    }

    /// <summary>
    /// The callback casts the reply to TaskListResponse and passes both its Body and LinkBody.Body
    /// to the new TaskView.
    /// </summary>
    private void ShowTaskView(object obj) {
        Resources.UnloadUnusedAssets();
        EventClick.UnRegisterClick(EventClick.OpenTaskWin);
        GameObject task = Resources.Load("Prefab/UI/Task/Mission") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, task);
        view.name = "TaskView";
        TaskView detail = view.GetComponent<TaskView>();
        TaskService.TaskListResponse response = obj as TaskService.TaskListResponse;
        detail.LoadInfo(response.Body, response.LinkBody.Body);
        OpenWorldDrag(false);
    }

    private void OpenFishingWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        // The right panel is hidden even when RegisterClick refuses the click.
        ShowRight(false);
        if (EventClick.RegisterClick(EventClick.OpenFishingWin)) {
            GameObject shop = Resources.Load("Prefab/UI/Fishing/FishingStart") as GameObject;
            GameObject ParentObject = GameObject.Find("UI Root");
            GameObject view = NGUITools.AddChild(ParentObject, shop);
            view.name = "FishingView";
        }
    }

    /// <summary>
    /// Opens the user information view, disables dragging and hides the right panel.
    /// </summary>
    private void ShowUserView(GameObject obj) {
        Resources.UnloadUnusedAssets();
        GameObject shop = Resources.Load("Prefab/UI/User/UserInformation") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, shop);
        view.name = "UserInfoView";
        OpenWorldDrag(false);
        ShowRight(false);
    }

    private void BuyMoney(GameObject obj) {
        Resources.UnloadUnusedAssets();
        GameObject shop = Resources.Load("Prefab/Charge/Charge_Diamond") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, shop);
        view.name = "BuyDiamondView";
        OpenWorldDrag(false);
    }

    private void BuyGold(GameObject obj) {
        Resources.UnloadUnusedAssets();
        GameObject shop = Resources.Load("Prefab/Charge/Charge_Coin") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, shop);
        view.name = "BuyGoldView";
        OpenWorldDrag(false);
    }
    /// <summary>
    /// Named "ChooseShopView" so that OpenBuildShop can find and destroy it; its three buttons are
    /// bound again on every open.
    /// </summary>
    private void OpenShopWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        GameObject shop = Resources.Load("Prefab/UI/Shop/ChooseShop") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, shop);
        view.name = "ChooseShopView";

        Transform buildShop = view.transform.FindChild("Background/Sprite/BuildShop");
        Transform dressShop = view.transform.FindChild("Background/Sprite/DressShop");
        Transform faceShop = view.transform.FindChild("Background/Sprite/FaceShop");
        UIEventListener.Get(buildShop.gameObject).onClick = OpenBuildShop;
        UIEventListener.Get(dressShop.gameObject).onClick = OpenDressShop;
        UIEventListener.Get(faceShop.gameObject).onClick = OpenFaceShop;
    }

    /// <summary>
    /// Achievement data is requested only when the key registers; ShowSuccessView releases it and
    /// shows the list.
    /// </summary>
    private void OpenSuccessWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        ShowRight(false);
        if (EventClick.RegisterClick(EventClick.OpenSuccessWin)) {
            SuccessService.CtosAction(1, string.Empty, 0, ShowSuccessView);
        }
    }

    private void ShowSuccessView(object obj) {
        OpenWorldDrag(false);
        Resources.UnloadUnusedAssets();
        EventClick.UnRegisterClick(EventClick.OpenSuccessWin);
        GameObject success = Resources.Load("Prefab/UI/Success/Achievement") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, success);
        view.name = "SuccessView";
        SuccessView detail = view.GetComponent<SuccessView>();
        // The reply is expected to be a List<Success>, which is handed directly to
        // SuccessView.LoadInfo.
        List<Success> response = obj as List<Success>;
        detail.LoadInfo(response);
    }

    /// <summary>
    /// Sets InPlayerDress and the source "World" but leaves the two shop flags as they were, then
    /// asks DressService with the shared ShowDressShop callback.
    /// </summary>
    private void OpenClothesWin(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.OpenClothesWin)) {
            UIStatus.InPlayerDress = true;
            UIStatus.From = "World";
            DressService.CtosAction(2, string.Empty, string.Empty, ShowDressShop);
        }
    }

    /// <summary>
    /// Shared callback for the dress, face and clothes requests: it releases the OpenClothesWin key
    /// and switches to the ClothesShop scene.
    /// </summary>
    private void ShowDressShop(object obj) {
        Resources.UnloadUnusedAssets();
        EventClick.UnRegisterClick(EventClick.OpenClothesWin);
        SceneSingleInstance.GetInstance().ChangeScene("ClothesShop");
    }
    /// <summary>
    /// When UIStatus.BuildChange is set, it first sends the BuildService Stoc request and enters
    /// the house from that callback; otherwise it enters at once.
    /// </summary>
    private void EntryHouse(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.EntryHouse)) {
            obj.GetComponent<Animation>().Play("DialogAnima");
            if (!UIStatus.BuildChange) {
                EntryHouse();
            }
            else {
                BuildService.CtosAction((int)BuildMethodType.Stoc, string.Empty, EntryHouse);
            }
        }
    }
    /// <summary>
    /// This optional-argument overload is used both as a direct call and as the service callback;
    /// it marks the owner's house to load and switches to the Main scene.
    /// </summary>
    private void EntryHouse(object obj = null) {
        UIStatus.LoadOwner = true;
        SceneSingleInstance.GetInstance().ChangeScene("Main");

    }
    /// <summary>
    /// Reuses the EntryHouse key, but sets LoadOwner false and FriendId 0 before loading the Main
    /// scene.
    /// </summary>
    private void EntryFriendHouse(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.EntryHouse)) {
            obj.GetComponent<Animation>().Play("DialogAnima");
            UIStatus.LoadOwner = false;
            UIStatus.FriendId = 0;
            SceneSingleInstance.GetInstance().ChangeScene("Main");
        }
    }
    private void EntryGame(GameObject obj) {
        Resources.UnloadUnusedAssets();
        // Shows a fixed floating notice instead of opening a game.
        AlertHelper.ShowFloatAlert("当前版本游戏功能暂未开放");
    }
    /// <summary>
    /// Same flow as OpenFishingWin, with the building animation played once the key registers.
    /// </summary>
    private void EntryFishing(GameObject obj) {
        Resources.UnloadUnusedAssets();
        ShowRight(false);
        if (EventClick.RegisterClick(EventClick.OpenFishingWin)) {
            obj.GetComponent<Animation>().Play("DialogAnima");
            GameObject shop = Resources.Load("Prefab/UI/Fishing/FishingStart") as GameObject;
            GameObject ParentObject = GameObject.Find("UI Root");
            GameObject view = NGUITools.AddChild(ParentObject, shop);
            view.name = "FishingView";
        }
    }

    /// <summary>
    /// Same chooser as OpenShopWin, but it also plays the building animation and disables world
    /// dragging.
    /// </summary>
    private void EntryShop(GameObject obj) {
        Resources.UnloadUnusedAssets();
        GameObject shop = Resources.Load("Prefab/UI/Shop/ChooseShop") as GameObject;
        GameObject ParentObject = GameObject.Find("UI Root");
        GameObject view = NGUITools.AddChild(ParentObject, shop);
        view.name = "ChooseShopView";
        obj.GetComponent<Animation>().Play("DialogAnima");
        Transform buildShop = view.transform.FindChild("Background/Sprite/BuildShop");
        Transform dressShop = view.transform.FindChild("Background/Sprite/DressShop");
        Transform faceShop = view.transform.FindChild("Background/Sprite/FaceShop");
        UIEventListener.Get(buildShop.gameObject).onClick = OpenBuildShop;
        UIEventListener.Get(dressShop.gameObject).onClick = OpenDressShop;
        UIEventListener.Get(faceShop.gameObject).onClick = OpenFaceShop;
        OpenWorldDrag(false);
    }
    /// <summary>
    /// Bottom-bar version of EntryHouse without the building animation.
    /// </summary>
    private void EntryHouse2(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.EntryHouse)) {
            if (!UIStatus.BuildChange) {
                EntryHouse();
            }
            else {
                BuildService.CtosAction((int)BuildMethodType.Stoc, string.Empty, EntryHouse);
            }
        }
    }
    /// <summary>
    /// Bottom-bar version of EntryFriendHouse without the animation.
    /// </summary>
    private void EntryFriendHouse2(GameObject obj) {
        Resources.UnloadUnusedAssets();
        CancelInvokes();
        if (EventClick.RegisterClick(EventClick.EntryHouse)) {
            UIStatus.LoadOwner = false;
            UIStatus.FriendId = 0;
            SceneSingleInstance.GetInstance().ChangeScene("Main");
        }
    }
    /// <summary>
    /// The Gashapon prefab path is built from the UIObject prefix and added under this object's
    /// root instead of "UI Root".
    /// </summary>
    private void EggClick(GameObject obj) {
        OpenWorldDrag(false);
        Resources.UnloadUnusedAssets();
        obj.GetComponent<Animation>().Play("DialogAnima");
        NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Gashapon/Gashapon"));
    }
    private void EggButtonClick(GameObject obj) {
        OpenWorldDrag(false);
        Resources.UnloadUnusedAssets();
        NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Gashapon/Gashapon"));
    }
    /// <summary>
    /// Opens the Rotary prefab the same way as the egg buttons.
    /// </summary>
    private void TurntableClick(GameObject obj) {
        OpenWorldDrag(false);
        Resources.UnloadUnusedAssets();
        NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Rotary/Rotary"));
    }
    private void Wan91ActivityClick(GameObject obj) {
		// Only logs the click; the button is hidden at the end of Start.
		print("Wan91ActivityClick click");
    }
    private void ActiveCodeClick(GameObject obj) {
        OpenWorldDrag(false);
        Resources.UnloadUnusedAssets();
        // The exchange view is added under this object's root and named "ActiveCodeView".
        GameObject ac = NGUITools.AddChild(this.transform.root.gameObject, Resources.Load<GameObject>("Prefab/Charge/Exchange"));
        ac.name = "ActiveCodeView";
    }
    //91wan提现
    private void CenterClick(GameObject obj)
    {
        // Hands straight off to GamePay without unloading assets or disabling dragging.
        GamePay.GetInstance().Start91wanCenter();
    }
    /// <summary>
    /// Property and Right are always set opposite each other: ShowRight(false) shows Property and
    /// hides the right panel.
    /// </summary>
    private void ShowRight(bool show) {
        this.transform.FindChild("Main").FindChild("Property").gameObject.SetActive(!show);
        this.transform.FindChild("Right").gameObject.SetActive(show);
    }
    //Click Land
    private void MapClick(GameObject cell) {
        // Clicks are ignored until LoadPlayers has spawned the owner.
        if (OwnerPlayer == null) {
            return;
        }
        IPoint start = WorldPathFinding.GetPoint(OwnerPlayer.GetPosition());
        // The mouse position is converted through the camera that handled this click.
        Vector3 v = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        // The finger marker is shown even if the click leads to no move.
        SceneSingleInstance.GetInstance().ShowFinger(finger, Input.mousePosition);
        IPoint end = WorldPathFinding.GetPointFromIdle(v);
        // An end point of (0, 0) is treated as "no idle cell here", so the click is dropped.
        if (end.X == 0 && end.Y == 0) {
            return;
        }
        Move(OwnerPlayer, start, end);

    }
    /// <summary>
    /// Asks WorldPathFinding for a path and moves the player along it at 0.4; a null or empty path
    /// leaves the player where it is.
    /// </summary>
    private void Move(PlayerMove_New player, IPoint start, IPoint end) {
        List<Vector3> path = WorldPathFinding.GetPath(start, end);
        if (path == null || path.Count == 0) {
            return;
        }
        player.Move(path, null, 0.4f);
    }

	//Player
	public GameObject playerPrefab;
}
