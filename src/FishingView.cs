/*
 * Runs a fishing scene. It spawns a character for each entry in the scene's fish list (when the
 * local player is in it), lets the local player walk to a free numbered platform and sit down, and
 * then plays a bite-and-reel minigame whose results go to FishingService. Control moves through
 * three paths: the click handlers wired in Start, the server callbacks (the methods ending in
 * Back), and Invoke timers and a coroutine. These share fishStatus (0 idle, 1 waiting for a bite,
 * 2 reeling), waitSite and ownerEnd. ShowFishInfo must run first, because every handler reads
 * ownerInfo and OwnerPlayer. A repeating SyncInfo pulls chat messages and removes players the
 * server no longer lists.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FishingView : MonoBehaviour {
	/// <summary>
	/// 手指动画
	/// </summary>
	public Animation finger;

	/// <summary>
	/// 当前渔场的钓鱼信息
	/// </summary>
	private List<FishInfo> fishInfos;
	/// <summary>
	/// 玩家自己的钓鱼信息
	/// </summary>
	private FishInfo ownerInfo;
	// 操作按钮
	private Transform startBtn, cueBtn, shouganBtn;
	/// <summary>
	/// Shown only while seated and idle (fishStatus 0); the other action buttons are toggled so
	/// that exactly one state's buttons is visible.
	/// </summary>
	private Transform baitBtn;
	// 成功按钮
	private Transform successBtn;
	/// <summary>
	/// 钓鱼状态标识：0未上钩，1：上钩，2：甩竿
	/// </summary>
	private int fishStatus;
	/// <summary>
	/// 钓鱼寻路
	/// </summary>
	public WorldPathFinding WorldPathFinding;
	/// <summary>
	/// 二楼陆地
	/// </summary>
	public Transform land;
	/// <summary>
	/// 可用钓鱼台
	/// </summary>
	public List<Transform> sites;
	/// <summary>
	/// Matched by sprite name against ownerInfo.SiteCode, with "DY001" used when the code is empty;
	/// platform N uses sites[N - 1].
	/// </summary>
	public List<Sprite> siteSprites;
	/// <summary>
	/// 场景大小
	/// </summary>
	public UIWidget Widget;
	/// <summary>
	/// 等待的钓鱼台
	/// </summary>
	private int waitSite;
	/// <summary>
	/// 当前角色
	/// </summary>
	public PlayerMove_New OwnerPlayer;
	/// <summary>
	/// Grid cell the local player stands on for its platform. Site adds one to X when no bait is
	/// set, ChangeOperBtn(true) subtracts one once bait is chosen, and OutSiteBack adds one to step
	/// off. Example: platform cell X=5 with no bait gives 6, choosing bait moves back to 5, and
	/// leaving gives 6.
	/// </summary>
	private IPoint ownerEnd;
	/// <summary>
	/// 抛竿的完成类型
	/// </summary>
	private int completeType;
	/// <summary>
	/// 上钩计时
	/// </summary>
	private int curTime;
	/// <summary>
	/// 上钩所需的时间
	/// </summary>
	private int triggerTime;
	/// <summary>
	/// 完美区域
	/// </summary>
	private List<int> perfect;
	/// <summary>
	/// Closed ranges of arrow x on either side of perfect; they share endpoints with perfect, but
	/// ShouGan tests perfect first, so an edge value counts as perfect.
	/// </summary>
	private List<int> good1, good2;
	/// <summary>
	/// 钓鱼光标
	/// </summary>
	private Transform arrow;
	/// <summary>
	/// 摆动次数
	/// </summary>
	private int moveCount;
	private UITextList textList;

	private GameObject msgLabPrefab;
	private int ddd;
	/// <summary>
	/// Child paths are fixed; a missing child makes the later GetComponent or event wiring throw.
	/// </summary>
	void Start () {
		startBtn = transform.FindChild ("OperBtns/Start");
		cueBtn = transform.FindChild ("OperBtns/Cue");
		shouganBtn = transform.FindChild ("OperBtns/shougan");
		baitBtn = transform.FindChild ("Bait");
		successBtn = transform.FindChild ("Success");

		Transform addBtn = transform.FindChild ("Energy/tl_btn");
		Transform back = transform.FindChild ("Back");
		UIEventListener.Get (startBtn.gameObject).onClick = StartFishing;
		UIEventListener.Get (cueBtn.gameObject).onClick = ShowPerfect;
		UIEventListener.Get (shouganBtn.gameObject).onClick = ShouGan;
		UIEventListener.Get (back.gameObject).onClick = BackClick;
		UIEventListener.Get (baitBtn.gameObject).onClick = ChangeBait;
		UIEventListener.Get (addBtn.gameObject).onClick = AddTl;
		UIEventListener.Get (successBtn.gameObject).onClick = ShowSuccess;
		// Must precede the clicks below, since it sets ownerInfo and OwnerPlayer that the handlers
		// use.
		ShowFishInfo (UserData.Instance ().FishInfos);
		
		UIEventListener.Get (land.gameObject).onClick = MapClick;
		// Assumes at least ten platforms, each named "site_N" so that Site can parse its number.
		for (int i = 0; i < 10; ++i) {
			UIEventListener.Get(sites[i].gameObject).onClick = Site;
		}
		// The tutorial shows once per device; the flag is saved as soon as it is scheduled.
		if(PlayerPrefs.GetInt("TeachFish",0)==0)
		{
			Invoke("TeachFishButton",0.5f);
			PlayerPrefs.SetInt("TeachFish",1);
		}
		Invoke("LoadMusic",1f);
		// First sync after 60 seconds, then every 60 seconds.
		InvokeRepeating ("SyncInfo", 60, 60);
	}

	void LoadMusic()
	{
		SoundManager.GetInstance ().SetMusic (SoundManager.GetInstance ().fishMusic, true);
	}
	/// <summary>
	/// 请求使用钓鱼台
	/// </summary>
	private void Site(GameObject obj){
		// Already seated: platform clicks are ignored.
		if (ownerInfo.SiteNum != 0) {
			return;
		}
		string name = obj.name;
		// The platform number comes from the object name, e.g. "site_3" gives 3; any other form
		// makes int.Parse throw.
		name = name.Replace ("site_", string.Empty);
		int num = int.Parse (name);
		FishInfo fish = fishInfos.FirstOrDefault (c => c.SiteNum == num);
		if (fish != null) {
			AlertHelper.ShowFloatAlert("已经有人在钓鱼台上了哦,换个吧");
			return;
		}
		IPoint end = this.WorldPathFinding.GetPoint (obj.transform.position);
		// With no bait, the target is the next cell in X, beside the platform; ChangeOperBtn(true)
		// moves the player back after bait is chosen.
		if (string.IsNullOrEmpty (ownerInfo.BaitCode)) {
			end.X++;
		}
		// 记录当前角色的终点，坐了钓鱼台，请求失败要返回的
		ownerEnd = end;
		// 当前角色坐在哪个钓鱼台上
		waitSite = num;
		// 播放手指动画
		SceneSingleInstance.GetInstance ().ShowFinger (finger, Input.mousePosition);

		// Move calls SiteDown on arrival, which uses the waitSite set above.
		IPoint start = this.WorldPathFinding.GetPoint (OwnerPlayer.GetPosition());
		Move (OwnerPlayer, start, end);
	}
	/// <summary>
	/// 换鱼饵
	/// </summary>
	private void ChangeBait(GameObject obj = null){
		GameObject fishPanel = Resources.Load ("Prefab/UI/Fishing/FishPanel")as GameObject;
		GameObject uiRoot = GameObject.Find ("UI Root");
		GameObject fp  = NGUITools.AddChild (uiRoot, fishPanel);
		fp.name = "FishPanel";
		ChooseBaitView choose = fp.GetComponent<ChooseBaitView> ();
		if (choose != null) {
			// Passes the current platform, or else the one being walked to; both are 0 when
			// neither applies.
			if(ownerInfo.SiteNum != 0){
				choose.Init(ownerInfo, ownerInfo.SiteNum);
			} else {
				choose.Init(ownerInfo, waitSite);
			}
		}
	}
	/// <summary>
	/// 购买体力
	/// </summary>
	private void AddTl(GameObject obj){
		AlertHelper.ShowAlert ("是否消耗金币或钻石购买体力", BuyAction,null);
	}

	private void BuyAction(){
		// Action code 8; the reply body is "stamina_gold_money", e.g. "50_1200_30" gives stamina
		// 50, gold 1200 and money 30.
		FishingService.CtosAction (8, string.Empty, string.Empty, string.Empty, 0, 0, BuyActionBack);
	}

	private void BuyActionBack(object obj){		
		string body = obj.ToString ();
		string[] parts = body.Split ('_');
		int action = Convert.ToInt32(parts [0]);
		int gold = Convert.ToInt32(parts [1]);
		int money = Convert.ToInt32(parts [2]);
		ownerInfo.PlayerAction = action;
		UserData.Instance ().OwnerInfo.Player.PlayerGold = gold;
		UserData.Instance ().OwnerInfo.Player.PlayerMoney = money;
		transform.FindChild ("Energy/tl_lab").GetComponent<UILabel> ().text = string.Format ("{0}/50", ownerInfo.PlayerAction);
	}

	/// <summary>
	/// Shows the fish info.
	/// </summary>
	public void ShowFishInfo(List<FishInfo> infos){
		// The list is kept even when empty, but then nothing is spawned and ownerInfo stays as it
		// was.
		fishInfos = infos;
		if (fishInfos == null || fishInfos.Count == 0) {
			return;
		}

		// The local player is found by id; if absent, no characters are created.
		ownerInfo = fishInfos.FirstOrDefault (c => c.Player.PlayerId == UserData.Instance ().OwnerInfo.Player.PlayerId);
		if (ownerInfo == null) {
			return ;
		}
		transform.FindChild ("Energy/tl_lab").GetComponent<UILabel> ().text = string.Format ("{0}/50", ownerInfo.PlayerAction);
		transform.FindChild ("Beike/Label").GetComponent<UILabel> ().text = string.Format ("{0}", ownerInfo.Player.Beike);

		GameObject playerPfb = Resources.Load ("Prefab/Player/Player_35")as GameObject;
		int index = 1;
		foreach (FishInfo fish in infos) {
			// Default spawn point for players not on a platform.
			Vector3 pos = new Vector3(10,-3.5f,-0.04f);
			if (fish.SiteNum != 0) {
				foreach(Transform s in sites){
					if(s.name =="site_"+fish.SiteNum){
						// Seated players are snapped to the grid cell under their platform.
						IPoint p = this.WorldPathFinding.GetPoint(s.transform.position);
						pos = this.WorldPathFinding.GetPointPos(p);
						// Seated from the server's data: the platform's cell is where OutSiteBack steps off.
						if (fish == ownerInfo) {
							ownerEnd = p;
						}
					}
				}
			}
			GameObject currPlayer  =GameObject.Instantiate(playerPfb,pos,Quaternion.identity) as GameObject;
			// 创建玩家的用户名
			PlayerHUD label = currPlayer.AddComponent<PlayerHUD> ();
			label.HUDInit(fish.Player.PlayerName,Widget.width,Widget.height,fish.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId);
			currPlayer.name = "Player_"+fish.Player.PlayerId;				
			PlayerMove_New playerMove = currPlayer.AddComponent<PlayerMove_New> ();
			// Each character's inner object gets a slightly different z (-0.001 × index), giving
			// overlapping characters a fixed draw order.
			currPlayer.transform.FindChild("GameObject").localPosition = new Vector3(0,0,-0.001f * index);
			Animator anim_FM = currPlayer.transform.FindChild("GameObject/DR").GetComponent<Animator>();
			Animator anim_BM = currPlayer.transform.FindChild("GameObject/UL").GetComponent<Animator>();
			playerMove.animator_FM = anim_FM;
			playerMove.animator_BM = anim_BM;
			playerMove.Scene = SceneEnum.Fishing;
			playerMove.Scale = 0.35f;
			playerMove.Fs = fish.Player.PlayerFs;
			playerMove.DressList = fish.DresseList;
			playerMove.LoadDress();
			playerMove.FishingPath = this.WorldPathFinding;
			// Only the local character becomes OwnerPlayer; others wander if unseated or play the
			// fishing loop if seated, and are clickable.
			if (fish.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId) {
				playerMove.Owner = true;
				OwnerPlayer = playerMove;
			}else{
				playerMove.Owner = false;
				if (fish.SiteNum == 0) {
					playerMove.RandomMove (WorldPathFinding.floorPointList,WorldPathFinding.Height,WorldPathFinding.Width);
				}else{
					currPlayer.transform.FindChild("GameObject/DR").localScale = new Vector3(0.35f,0.35f,1f);
					playerMove.RandomDiaoYu();
				}
				// Param carries the PlayerInfo that LookPlayer reads back.
				Param param = currPlayer.AddComponent<Param>();
				PlayerInfo pInfo = new PlayerInfo();
				pInfo.Player = fish.Player;
				pInfo.DresseList = fish.DresseList;
				param.data = pInfo;
				UIEventListener.Get(currPlayer.gameObject).onClick = LookPlayer;
			}
			index ++;
		}
	}
	private void LookPlayer(GameObject obj){
		// Reads the PlayerInfo attached by ShowFishInfo to open the friend dialog.
		PlayerInfo pinfo = obj.GetComponent<Param>().data as PlayerInfo;
		GameObject friendDetail = Resources.Load ("Prefab/UI/Friend/Friend_Dialog") as GameObject;
		GameObject uiRoot = GameObject.Find("UI Root");
		GameObject fl = NGUITools.AddChild (uiRoot, friendDetail);
		FriendDetail fd = fl.GetComponent<FriendDetail>();
		fd.LoadInfo(pinfo,null);
		fd.LoadDress (pinfo.DresseList, pinfo.Player);
	}
	/// <summary>
	/// 改变操作界面
	/// </summary>
	/// <param name="chooseBait">If set to <c>true</c> choose bait.</param>
	public void ChangeOperBtn(bool chooseBait = false){
		// Not seated: every action button is hidden, whatever fishStatus is.
		if (ownerInfo.SiteNum == 0) {
			baitBtn.gameObject.SetActive(false);
			startBtn.gameObject.SetActive (false);
			cueBtn.gameObject.SetActive (false);
			shouganBtn.gameObject.SetActive (false);
		} else {				
			// Being seated ends any pending platform choice.
			waitSite = 0;
			if (fishStatus == 0) {
				startBtn.gameObject.SetActive (true);
				cueBtn.gameObject.SetActive (false);
				shouganBtn.gameObject.SetActive (false);
				baitBtn.gameObject.SetActive (true);
				UITexture bait_img = baitBtn.FindChild ("bait_img").GetComponent<UITexture> ();
				AsyncImageDownload.Instance.SetAsyncImage (ImageRes.GetBaitIcon (ownerInfo.BaitCode), bait_img, true);

				// After bait is chosen, this undoes the one-cell offset Site added to ownerEnd,
				// putting the player back on the platform cell.
				if (chooseBait) {					
					ownerEnd.X--;
					Vector3 pos = this.WorldPathFinding.GetPointPos (ownerEnd);
					OwnerPlayer.transform.localPosition = pos;
				}

			} else if (fishStatus == 1) {
				baitBtn.gameObject.SetActive(false);
				startBtn.gameObject.SetActive (false);
				shouganBtn.gameObject.SetActive (false);
				cueBtn.gameObject.SetActive (true);
			} else if (fishStatus == 2) {
				baitBtn.gameObject.SetActive(false);
				startBtn.gameObject.SetActive (false);
				cueBtn.gameObject.SetActive (false);
				shouganBtn.gameObject.SetActive (true);
			}
		}
	}
	/// <summary>
	/// 重置当前等待的钓鱼台
	/// </summary>
	public void ResetChooseSite(){
		waitSite = 0;
	}
	/// <summary>
	/// 开始钓鱼
	/// </summary>
	private void StartFishing(GameObject obj){
		// A cast needs at least one stamina point; otherwise only a float alert is shown.
		if (ownerInfo.PlayerAction == 0) {
			AlertHelper.ShowFloatAlert("没有足够的体力了，请够买体力或等待体力回复");
			return;
		}
		// Action code 3; the stamina decrement and state change wait for the reply.
		FishingService.CtosAction (3, string.Empty, string.Empty, string.Empty, 0, 0, StartFishingBack);
	}

	private void StartFishingBack(object obj){
		// Stamina is lowered locally to match the spent cast rather than re-read from the reply.
		ownerInfo.PlayerAction--;
		transform.FindChild ("Energy/tl_lab").GetComponent<UILabel> ().text = string.Format ("{0}/50", ownerInfo.PlayerAction);
		// Cancels the idle-animation reset left by the previous cast so it cannot cut into this
		// cast's animation.
		CancelInvoke ("ShiBai2");
		fishStatus = 1;
		ChangeOperBtn (false);
		// 播放甩杆动作
		OwnerPlayer.ShowMc ("shuaigan");
		StartShangGou ();
	}
	/// <summary>
	/// 抛杆
	/// </summary>
	private void ShowPerfect(GameObject obj){
		// Succeeds only if clicked during the single tick where curTime equals triggerTime.
		// Example: with triggerTime 7, a click at curTime 6 or 8 calls ShiBai.
		if (curTime == triggerTime) {
			curTime = 0;
			CancelInvoke ("ShangGouTime");
			fishStatus = 2;
			ChangeOperBtn (false);
			// 显示UI
			LoadPerfect();
		} else {
			ShiBai();
		}
	}
	/// <summary>
	/// 收杆
	/// </summary>
	private void ShouGan(GameObject obj){
		// The arrow x is truncated to int before zone tests; a miss fails through ShiBai, which
		// also stops the swing.
		int x = (int)arrow.localPosition.x;
		if (x >= perfect [0] && x <= perfect [1]) {
			transform.FindChild ("PerfectSprite").gameObject.SetActive (true);
			completeType = 1;
		} else if ((x >= good1 [0] && x <= good1 [1]) || (x >= good2 [0] && x <= good2 [1])) {
			transform.FindChild ("GoodSprite").gameObject.SetActive (true);
			completeType = 2;
		}
		else {
			ShiBai ();
			return;
		}
		if (arrow != null) {
			StopCoroutine ("ArrowStartMove");
		}
		OwnerPlayer.ShowMc ("diaoyu");
		// Action code 4 sends completeType: 1 for perfect, 2 for good.
		FishingService.CtosAction (4, string.Empty, string.Empty, string.Empty, 0, completeType, ShouGanBack);
	}
	
	private void ShouGanBack(object obj){
		completeType = 0;
		GameObject fishReport = Resources.Load ("Prefab/UI/Fishing/Fish_Information")as GameObject;
		GameObject uiRoot = GameObject.Find("UI Root");
		GameObject report = NGUITools.AddChild (uiRoot, fishReport);
		report.name = "FishReport";
		// The report view is filled before the null check, so it also gets a null body.
		FishingService.FishEndResponse responseObj = obj as FishingService.FishEndResponse;
		FishReport response = responseObj.Body;
		FishReportView frv = report.GetComponent<FishReportView> ();
		//显示渔获报告
		frv.ShowInfo (response);
		if (response != null) {
			// Type 1 adds 10 gold locally, type 2 records skill, shells and the caught fish, and
			// type 3 applies the reward list.
			if (response.ReportType == 1) {
				UserData.Instance().OwnerInfo.Player.PlayerGold += 10;
			} else if (response.ReportType == 2) {
				// 增加鱼获
				ownerInfo.FishSkill = response.FishSkill;
				// 增加贝壳
				if (response.BeiKe > 0) {
					UserData.Instance ().OwnerInfo.Player.Beike = response.BeiKe;
					ownerInfo.Player.Beike = response.BeiKe;
					transform.FindChild ("Beike/Label").GetComponent<UILabel> ().text = string.Format ("{0}", ownerInfo.Player.Beike);
				}
				AddFish (response.FishCode);
			} else if (response.ReportType == 3) {
				if(response.RewardInfos !=null)
				{
					SyncRewardInfo.UpdateMoneyGold(response.RewardInfos);
				}
			}
		}
		if (responseObj.LinkBody != null) {// 没有链子主，就不会进行请求消息接口
			FishingService.FishEndLinkBody linkBody =	responseObj.LinkBody;
			if(linkBody !=null && linkBody.Body !=null && linkBody.Body.Count>0){
				ShowMsg(linkBody.Body[0].Msg);
			}
		}		
		// Returns to idle buttons; the idle animation is restored two seconds later unless a new
		// cast cancels it.
		fishStatus = 0;
		ChangeOperBtn (false);
		Invoke ("ShiBai2", 2);
		ClosePerfect ();		
	}
	/// <summary>
	/// 关闭钓鱼场景
	/// </summary>
	public void BackClick(GameObject obj){
		// Unseated players leave the scene at once; seated ones must confirm, which sends action
		// code 7.
		if (ownerInfo.SiteNum == 0) {
			SceneSingleInstance.GetInstance().ChangeScene ("World");
		} else {
			AlertHelper.ShowAlert("要从钓鱼台上下来吗？",OutSite,null);
		}
	}

	private void OutSite(){
		FishingService.CtosAction (7, string.Empty, string.Empty, string.Empty, 0, 0, OutSiteBack);
	}
	/// <summary>
	/// 成功下台回调
	/// </summary>
	private void OutSiteBack(object obj){
		// Steps one cell off the platform. Also called with null from SyncBack when the server has
		// unseated the player.
		ownerEnd.X ++;
		ownerInfo.SiteNum = 0;
		Vector3 pos = this.WorldPathFinding.GetPointPos (ownerEnd);
		OwnerPlayer.transform.localPosition = pos;
		fishStatus = 0;
		ChangeOperBtn (false);
		// 玩家播放待机动画
		OwnerPlayer.ShowMc ("daiji1");
		// 停止钓鱼的计时
		CancelInvoke ("ShangGouTime");
		// The bite count and the reel bar of the cast left behind end here, as ShiBai ends them.
		curTime = 0;
		StopCoroutine ("ArrowStartMove");
		ClosePerfect ();
	}
	/// <summary>
	/// Maps the click.
	/// </summary>
	/// <param name="cell">Cell.</param>
	private void MapClick(GameObject cell){
		// Ignored while seated; walking is only allowed off a platform.
		if (ownerInfo.SiteNum != 0) {
			return;
		}
		SceneSingleInstance.GetInstance ().ShowFinger (finger, Input.mousePosition);
		IPoint start = this.WorldPathFinding.GetPoint (OwnerPlayer.GetPosition());
		Vector3 mousePos = UICamera.currentCamera.ScreenToWorldPoint (Input.mousePosition);
		IPoint end = this.WorldPathFinding.GetPointFromIdle (mousePos);
		// A (0,0) result is taken as no target and nothing moves.
		if (end.X == 0 && end.Y == 0) {
			return;
		}
		Move (OwnerPlayer, start, end);
	}
	
	private void Move(PlayerMove_New player,IPoint start, IPoint end){
		List<Vector3> path = this.WorldPathFinding.GetPath (start, end);
		if (path == null || path.Count == 0) {
			return ;
		}
		// SiteDown is the arrival callback for every move, including plain map walks, where
		// waitSite is 0 and it returns at once.
		player.Move (path,	SiteDown, 0.2f);
	}
	/// <summary>
	/// 到达钓鱼台，到抛竿请求后台
	/// </summary>
	private void SiteDown(){
		if (waitSite == 0) {
			return;
		}
		OwnerPlayer.SetDirection (DirectionEnum.Down);
		// With bait, this sends action code 2 with site code, bait code and platform number;
		// without bait, it opens the bait panel instead.
		if (!string.IsNullOrEmpty (ownerInfo.BaitCode)) {
			FishingService.CtosAction (2, string.Empty, ownerInfo.SiteCode, ownerInfo.BaitCode, waitSite, 0, SiteDownBack);
		} else {
			ChangeBait(null);
		}
	}
	/// <summary>
	/// 抛竿回调
	/// </summary>
	private void SiteDownBack(object obj){
		// 显示终点的钓鱼台图片
		sites [waitSite - 1].GetComponent<SpriteRenderer> ().sprite = siteSprites.FirstOrDefault (c => c.name == (string.IsNullOrEmpty (ownerInfo.SiteCode) ? "DY001" : ownerInfo.SiteCode));
		// SiteNum must be set before ChangeOperBtn, so the seated buttons show and waitSite is
		// cleared there too.
		ownerInfo.SiteNum = waitSite;
		Vector3 pos = this.WorldPathFinding.GetPointPos (ownerEnd);
		OwnerPlayer.transform.localPosition = pos;
		ChangeOperBtn (false);
		waitSite = 0;
	}
	/// <summary>
	/// 选择钓鱼台失败回调函数
	/// </summary>
	public void ChooseSiteBack(){
		// Uses the pending platform, else the current one; if both are 0, no sprite is redrawn.
		int num = waitSite;
		if (num == 0) {
			num = ownerInfo.SiteNum;
		}
		if (num > 0) {
			sites [num - 1].GetComponent<SpriteRenderer> ().sprite = siteSprites.FirstOrDefault (c => c.name == (string.IsNullOrEmpty (ownerInfo.SiteCode) ? "DY001" : ownerInfo.SiteCode));
		}
		waitSite = 0;
	}
	/// <summary>
	/// 开始计时上钩
	/// </summary>
	private void StartShangGou(){
		// Integer Random.Range excludes the maximum, so the bite comes at a tick from 3 to 13.
		triggerTime = UnityEngine.Random.Range (3, 14);
		// Zero delay: the first tick runs immediately, so curTime reaches 1 at once.
		InvokeRepeating("ShangGouTime",0,1);
	}
	/// <summary>
	/// 上钩倒计时
	/// </summary>
	private void ShangGouTime(){
		++curTime;
		Transform warning = cueBtn.FindChild("Warning");
		// The warning is lit only during the tick equal to triggerTime, which is the window
		// ShowPerfect accepts.
		warning.gameObject.SetActive (curTime == triggerTime);
		cueBtn.FindChild ("time").GetComponent<UISprite> ().fillAmount = curTime / 15f;
		// The fill bar spans 15 ticks; tick 16 is a timeout failure.
		if (curTime > 15) {
			ShiBai();
		}
	}
	#region 完美速度相关
	private void LoadPerfect(){
		// The two bar widths always sum to 880. Example: num 100 gives left 235 and right 645.
		// Then bX is -205 + (-205 / 2 = -102) + 10 = -297, and center is -297 + 117 = -180.
		int num = UnityEngine.Random.Range (10, 590);
		int left = 135 + num;
		int right = 880 - left;
		// 滚动范围中点
		int bX = -205 + (left - 440) / 2 + 10;
		Transform progressBar = transform.FindChild ("ProgressBar");
		Transform lf = progressBar.FindChild ("Left");
		Transform ri = progressBar.FindChild ("Right");
		lf.GetComponent<UISprite> ().width = left;
		ri.GetComponent<UISprite> ().width = right;
		lf.localPosition = new Vector3 (bX, 0);
		ri.localPosition = new Vector3 (bX + left / 2 + right / 2 - 1, 0);
		// 完美区域中点
		int center = bX + left / 2;
		arrow = progressBar.FindChild ("arrow");
		// The swing starts from its left end, -410.
		arrow.localPosition = new Vector3 (-410, 75);
		progressBar.gameObject.SetActive (true);
		// 完美区
		perfect = new List<int> () {
			center - 20,
			center + 20
		};
		// 优秀区
		good1 = new List<int> () {
			center - 73,center - 20
		};
		// For center -180, good covers -253..-200 and -160..-107, and perfect covers -200..-160.
		good2 = new List<int> (){
			center + 20, center + 73 
		};
		// 箭头摆动
		ArrowMove ();
	}
	/// <summary>
	/// 控制箭头摆动
	/// </summary>
	private void ArrowMove(){
		moveCount = 0;
		// Started by name so StopCoroutine("ArrowStartMove") in ShouGan, ShiBai and OutSiteBack
		// can halt it.
		StartCoroutine ("ArrowStartMove");
	}
	private IEnumerator ArrowStartMove(){
		Vector3 to;
		// Even counts sweep right to 440, odd counts back to -410; at 300 units per second one
		// sweep of 850 takes about 2.8 seconds.
		to = moveCount % 2 == 0 ? new Vector3 (440, 75, 0) : new Vector3 (-410, 75, 0);
		while (Mathf.Abs(arrow.localPosition.x - to.x) > 0.01f) {
			arrow.localPosition = Vector3.MoveTowards(arrow.localPosition,to,Time.deltaTime * 300);
			yield return 0;
		}
		PosFinished ();
	}
	/// <summary>
	/// 箭头摆动完成
	/// </summary>
	private void PosFinished(){
		moveCount++;
		// 短暂时间后没有点击鱼竿，鱼跑了
		if (moveCount == 6) {
			ShiBai ();
			return;
		}
		StartCoroutine ("ArrowStartMove");
	}

	/// <summary>
	/// Hides the bar and both result sprites; ShouGanBack, ShiBai and OutSiteBack all end a cast
	/// here.
	/// </summary>
	private void ClosePerfect(){
		moveCount = 0;
		if (arrow != null) {
			Destroy(arrow.GetComponent<TweenPosition>());
		}
		transform.FindChild ("ProgressBar").gameObject.SetActive(false);
		transform.FindChild ("PerfectSprite").gameObject.SetActive(false);
		transform.FindChild ("GoodSprite").gameObject.SetActive(false);
	}
	#endregion
	/// <summary>
	/// 钓鱼失败
	/// </summary>
	private void ShiBai(){
		// Shared failure path for a wrong bite click, a bite timeout, a missed reel zone and an
		// expired swing; it resets to idle.
		curTime = 0;
		CancelInvoke ("ShangGouTime");
		fishStatus = 0;
		ChangeOperBtn (false);
		OwnerPlayer.ShowMc ("shibai");
		Invoke ("ShiBai2", 2);
		if (arrow != null) {
			StopCoroutine ("ArrowStartMove");
		}
		ClosePerfect ();
	}
	private void ShiBai2(){
		OwnerPlayer.IDELAnima();
	}

	public void ShowMsg(string msg){
		if (msgLabPrefab == null) {
			msgLabPrefab = Resources.Load ("Prefab/UI/Fishing/MessageLine") as GameObject;
		}

		// Looked up once and then cached.
		if (textList == null) {
			textList = transform.FindChild("Message").GetComponent<UITextList> ();
		}

		textList.Add (msg);
	}
	private void SyncInfo(){
		// Action code 9 passes the scene code and the last message id already seen.
		FishingService.CtosAction (9, UserData.Instance().FishSceneCode, string.Empty, string.Empty, 0, UserData.Instance().LastMsgId, SyncBack);
	}

	private void SyncBack(object obj){
		FishSyncInfo response = obj as FishSyncInfo;
		if (response == null) {
			return;
		}
		// The id is then overwritten per message, so it ends at the last message listed.
		if (response.LastMsgId > 0) {
			UserData.Instance ().LastMsgId = response.LastMsgId;
		}
		foreach (MsgInfo msg in response.MsgInfos) {
			// The player's own messages are stored but not shown again.
			if(msg.PlayerId!=UserData.Instance().OwnerInfo.Player.PlayerId)
			{
				ShowMsg (msg.Msg);
			}
			UserData.Instance ().LastMsgId = msg.MsgId;
		}

		// Iterates backward because entries are removed from fishInfos inside the loop.
		for (int i = fishInfos.Count - 1; i >=0; i--) {
			FishInfo fish = fishInfos [i];
			FishPlayerInfo pinfo = response.Players.FirstOrDefault(c=>c.PlayerId == fish.Player.PlayerId);
			// 在钓鱼场景中不存在，就要销毁对应的角色
			if(pinfo == null)
			{
				GameObject playerObj = GameObject.Find("Player_"+fish.Player.PlayerId);
				if(playerObj!=null)
				{
					Destroy(playerObj);
				}
				// If the local player is dropped by the server, the scene is left.
				if(fish.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
				{
					AlertHelper.ShowFloatAlert("您长时间没有钓鱼，先回去休息休息吧");
					SceneSingleInstance.GetInstance().ChangeScene("World");
				}
				fishInfos.Remove(fish);
			}
			else if (pinfo.SiteNum == 0 && fish.SiteNum > 0) {
				fish.SiteNum = 0;
				GameObject playerObj = GameObject.Find("Player_"+fish.Player.PlayerId);
				if(playerObj!=null)
				{
					if(fish.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
					{
						AlertHelper.ShowFloatAlert("您长时间没有钓鱼，已人钓鱼台上下来");
						OutSiteBack(null);
					}
					else
					{
						PlayerMove_New move =playerObj.GetComponent<PlayerMove_New>();
						move.CancelDiaoYu();
						move.RandomMove(WorldPathFinding.floorPointList,WorldPathFinding.Height,WorldPathFinding.Width);
					}
				}
			}
		}
	}

	public void AddFish(string fishCode)
	{
		if (ownerInfo == null) {
			return;
		}
		if (ownerInfo.PlayerFishs == null) {
			ownerInfo.PlayerFishs = new List<PlayerFish>();
		}
		// A new fish code is added with count 1; an already known code is left unchanged.
		PlayerFish pfish = ownerInfo.PlayerFishs.FirstOrDefault (c => c.FishCode == fishCode);
		if (pfish == null) {
			ownerInfo.PlayerFishs.Add(new PlayerFish(){fishNum =1,FishCode = fishCode});
		}
	}

	public void TeachFishButton()
	{
		GameObject teach = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("Prefab/UI/Teach/TeachFish"));
		teach.transform.Find("BackGround_Right/Content_1_Parent/Content_1/Label").gameObject.AddComponent<UIEventListener>().onClick=delegate(GameObject obj) {
			Animator teachAnimator = teach.GetComponent<Animator> ();
			// Replays only once the current animation has finished (normalizedTime at least 1).
			if (teachAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f) {
				teachAnimator.Play("Teach_Fish");
			}
		};
		teach.transform.Find("BackGround_Right/Content_2/Label").gameObject.AddComponent<UIEventListener>().onClick=delegate(GameObject obj) {
			Animator teachAnimator = teach.GetComponent<Animator> ();
			if (teachAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f) {
				teachAnimator.Play("Teach_Fish2");
			}
		};
	}

	private void ShowSuccess(GameObject obj)
	{
		// Opens only when RegisterClick allows it; ShowSuccessView unregisters the same key once
		// the reply arrives.
		if(EventClick.RegisterClick(EventClick.OpenSuccessWin))
			SuccessService.CtosAction (1, string.Empty, 0, ShowSuccessView);
	}
	
	private void ShowSuccessView(object obj)
	{
		EventClick.UnRegisterClick (EventClick.OpenSuccessWin);
		GameObject successPfb = Resources.Load ("Prefab/UI/Success/Achievement") as GameObject;
		GameObject uiRoot = GameObject.Find ("UI Root");
		GameObject sucViewObj = NGUITools.AddChild (uiRoot, successPfb);
		sucViewObj.name = "SuccessView";
		SuccessView sView = sucViewObj.GetComponent<SuccessView> ();
		sView.LoadInfo (obj as List<Success>);
	}
}
