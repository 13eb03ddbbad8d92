/*
 * Builds and runs a farm scene on top of GenerateRoom. Start loads sprites, lays out the floor
 * grid, places obstacles that are not in the cleared list, rebuilds buildings and planted seeds
 * from the shared farmInfo, and shows visitor UI when a friend's farm is open. Planted seeds go
 * into seedSets, which a once-per-second timer counts down, swapping growth sprites and showing
 * water or harvest bubbles as thresholds pass. Clearing, planting, watering, fertilizing,
 * harvesting, selling and visiting each send a FarmService request and change the scene and shared
 * state only inside the reply callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
/// <summary>
/// Relies on inherited GenerateRoom members (wallWidth, floorPointList, buildClone,
/// floorGuidesPrefab, GuidesFile). Clicks on obstacles, land, seeds and ripe plants return early
/// when UIStatus.FriendId is nonzero.
/// </summary>
public class FarmRoom : GenerateRoom 
{
	
	public GameObject farmObstacle;
	/// <summary>
	/// Indexed by obstacle OType minus one, so OType 1 uses element 0.
	/// </summary>
	public Sprite[] obstacleSprites;
	public Transform obstacles;
	public Transform plantManage;
	public Transform UIRoot;
	/// <summary>
	/// Bubble prefab reused for the removal, water and pick bubbles; its child 0 needs a
	/// SpriteRenderer and some child a CircleCollider2D.
	/// </summary>
	public GameObject paopao;
	public GameObject PlantItem;
	public GameObject FriendItem;
	public GameObject SeedInformation;
	public Sprite waterSprite;
	public Sprite pickSprite;
	public UIWidget widget;
	/// <summary>
	/// LandClick opens the planting panel only while this is true.
	/// </summary>
	public bool planting = true;
	/// <summary>
	/// One entry per planted seed shown in the scene; SeedSetRepeat advances them and the
	/// remove/pick callbacks take them out.
	/// </summary>
	public List<SeedSet> seedSets = new List<SeedSet>();
	public GameObject tFloor;
	/// <summary>
	/// Plant sprites are looked up by name: "FarmSeed", seed code plus "_1", "_2" or "_3",
	/// fertilizer codes and output codes.
	/// </summary>
	public List<Sprite> farmSprite;
	/// <summary>
	/// Holds the current removal bubble so that a new obstacle click destroys the previous one
	/// first.
	/// </summary>
	Transform paopaoRemove;
	List<Sprite> buildingSprites;
	#region MonoBehavior

	/// <summary>
	/// Order matters: wallWidth must be set before Init builds the grid, Init must fill
	/// floorPointList before ObstacleInit indexes it, and both sprite lists must be loaded before
	/// FarmInfoManage creates builds.
	/// </summary>
	void Start()
	{

		// First tick after one second, then one per second; each tick takes one unit off a growing
		// seed's Remain and RemainWater.
		InvokeRepeating ("SeedSetRepeat", 1, 1);
		Resources.UnloadUnusedAssets ();
		// Gives a 36 by 36 grid, so Init fills 1296 points.
		base.wallWidth = 36;
		farmSprite = Resources.LoadAll<Sprite> ("JalsaTro_Material/Farm_Plants").ToList ();
		LoadBuilds ();
		Init ();
		ObstacleInit ();
		FarmInfoManage ();
		FriendInfoInit ();

		// Runs after the scene is built, so the refreshed Builds list is not used by the
		// FarmInfoManage call above.
		FarmService.CtosAction (10, UIStatus.FriendId, string.Empty,string.Empty, 0,0,0,string.Empty, (obj) =>
			{
				SceneSingleInstance.GetInstance().farmInfo.Builds = obj as List<Build>;
			});
	}
	/// <summary>
	/// Loads only when the list is null or empty, so repeat calls reuse the sprites already loaded.
	/// </summary>
	public void LoadBuilds(){
		
		if(this.buildingSprites == null ||this.buildingSprites.Count == 0){
			buildingSprites = new List<Sprite>();
			buildingSprites = Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings").ToList();		
			// i runs 2 through 9, adding eight numbered folders after the base one, followed by
			// three more folders.
			for(int i =2; i<10;i++){
				buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_"+i).ToList());
			}
			buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_1").ToList());
			buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_2").ToList());
			buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_3").ToList());
		}
	}
	/// <summary>
	/// Only on a visited farm: hides the main buttons, shows the visitor view and fills it from
	/// friendPlayerInfo when that is set.
	/// </summary>
	void FriendInfoInit(){
		if(UIStatus.FriendId != 0){
			UIRoot.Find("Main_Button").gameObject.SetActive(false);
			UIRoot.Find("SubView").gameObject.SetActive(true);
			Player player = SceneSingleInstance.GetInstance().friendPlayerInfo;
			if(player != null){
				print("visitor:"+player.NickName);
				UITexture texture = UIRoot.Find("SubView/Player/Texture").GetComponent<UITexture>();
				SceneSingleInstance.GetInstance().FaceRoundedSquare(player,texture,false,148,140,false);
				Transform obj = UIRoot.Find("SubView/Player");
				obj.Find("RightBack/Label").GetComponent<UILabel>().text = player.NickName;
				obj.Find("RightBack/SubBack/Label").GetComponent<UILabel>().text = player.MagicValue.ToString();
				obj.Find("Level/Label").GetComponent<UILabel>().text = player.PlayerLevel.ToString();
				// The make-friends button is shown only when the visited player's id is not in the
				// cached friend list.
				UIRoot.Find("SubView/MakeFriends").gameObject.SetActive(SceneSingleInstance.GetInstance().friendInfo.Players.FirstOrDefault(c=>c.PlayerId ==
					player.PlayerId) == null ? true:false);
			}
		}
	}
	/// <summary>
	/// Seeds whose Growing is not 1 or whose Remain is already zero are skipped. seedPoint is the
	/// same SeedInfo object held in farmInfo.SeedInfos, so the decrements here are seen there too.
	/// </summary>
	void SeedSetRepeat(){
		if(this.seedSets==null|| this.seedSets.Count == 0){return;}
		for (int i = 0; i < this.seedSets.Count; i++) {
			if(seedSets[i].seedPoint.Growing ==1){
				if(seedSets[i].seedPoint.Remain >0){
					// Stage before this tick. Example: needTime 100, Remain 71 gives 0.29 (stage
					// 1); after the decrement Remain 70 gives 0.30 (stage 2), so the sprite is
					// swapped this tick.
					int oldTime = SeedTimeJudge((float)(seedSets[i].needTime - seedSets[i].seedPoint.Remain)/seedSets[i].needTime);
					seedSets[i].seedPoint.Remain--;
					seedSets[i].seedPoint.RemainWater --;
					float currentValue = (float)(seedSets[i].needTime - seedSets[i].seedPoint.Remain)/seedSets[i].needTime;
					int currentTime = SeedTimeJudge(currentValue);
					// The sprite is reloaded only on a stage change or on reaching zero, not on
					// every tick.
					if(oldTime != currentTime ||  seedSets[i].seedPoint.Remain <=0 ){
						SeedModify(seedSets[i].obj,currentValue,seedSets[i].seedPoint);
					}
					// RemainWater keeps falling below zero on later ticks; SeedWaterModify adds a
					// bubble only when the seed has no child, so bubbles do not stack.
					if(seedSets[i].seedPoint.RemainWater <= 0){
						if(seedSets[i].seedPoint.Remain > 0){
							SeedWaterModify(seedSets[i].obj,seedSets[i].seedPoint);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Maps growth progress to stages 1 to 4 with the same 0.3, 0.7 and 1 thresholds as SeedModify;
	/// the two must stay in step or sprite swaps will be missed or repeated. Example: 0.5 returns
	/// 2.
	/// </summary>
	int SeedTimeJudge(float value){
		if(value < 0.3f){
			return 1;
		}else if(value >= 0.3f && value < 0.7f){
			return 2;
		}else if(value >= 0.7f && value < 1){
			return 3;
		}else
			return 4;
	}
	#endregion
	/// <summary>
	/// Obstacle rules whose OCode appears in farmInfo.ObstacleCodes are not placed.
	/// </summary>
	public void ObstacleInit(){
		List<RuleFarmObstacle> obstacles = RuleData.GetInstance().GetFarmObstacle().Where(c=>!
			SceneSingleInstance.GetInstance().farmInfo.ObstacleCodes.Contains(c.OCode)).ToList();

		for (int i = 0; i < obstacles.Count; i++) {
			GameObject obstacle = Instantiate(farmObstacle);
			obstacle.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = this.obstacleSprites[obstacles[i].OType - 1];

			CircleCollider2D collider = obstacle.transform.GetChild(0).GetChild(0).gameObject.AddComponent<CircleCollider2D>();
			collider.isTrigger = true;
			// The collider is sized from the sprite when added; radii above 0.6 are shrunk by 0.5,
			// so 1.2 becomes 0.7 while 0.5 stays as is.
			if(collider.radius > 0.6f){
				collider.radius -= 0.5f;
			}
			UIEventListener.Get(collider.gameObject).onClick = ObstacleClick;
			RuleBuildDataBase rule =
				RuleBuildInfo.GetInstance().GetRuleLoadBuild("Farm_Obs_" +obstacles[i].OType);
			obstacle.transform.GetChild(0).GetChild(0).localPosition = rule.ruleBuildFore.buildPosition;
			// ObstacleClick reads this name back through the clicked collider's grandparent.
			obstacle.name = obstacles[i].OCode;
			// Row-major index matching Init's order (row times wallWidth plus column). Example: X
			// 10, AreaX 2, Y 5 gives 11 * 36 + 5 = 401.
			int index = (obstacles[i].X + obstacles[i].AreaX - 1)*wallWidth + obstacles[i].Y;
			obstacle.transform.localPosition = new Vector3(floorPointList[index].X , floorPointList[index].Y,floorPointList[index].floor * SceneSingleInstance.GetInstance().BuildPositionZ);

			// Marks the obstacle's area with 1 here; the removal callback calls Calculate on the
			// same area with 0.
			GameSingleInstance.GetInstance().Calculate(obstacles[i].X + obstacles[i].AreaX -1,obstacles[i].Y,obstacles[i].AreaX,obstacles[i].AreaY,0,1,true,0);
			// Setting parent keeps world position, so the coordinates assigned above act as world
			// coordinates.
			obstacle.transform.parent = this.obstacles;
		}
	}
	/// <summary>
	/// Shows a removal bubble over the clicked obstacle, auto-destroyed after five seconds.
	/// Clicking the bubble opens a dialog with reward, level and cost checks; a confirmed removal
	/// plays an animation, frees the grid area and closes the dialog and bubble.
	/// </summary>
	public void ObstacleClick(GameObject obj){
		//铲除操作
		if(UIStatus.FriendId != 0){return;}
		// Only one removal bubble exists at a time.
		if(paopaoRemove != null){Destroy(paopaoRemove.gameObject);}
		GameObject pao = Instantiate(paopao);
		pao.name = "paopao";
		pao.transform.parent = obj.transform;
		pao.transform.localPosition = new Vector3(0,1,-1);
		paopaoRemove = pao.transform;
		pao.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = 
			Resources.LoadAll<Sprite>("charater/qipao").FirstOrDefault(c=>c.name == "farmRemove");
		//气泡事件
		UIEventListener.Get(pao.GetComponentInChildren<CircleCollider2D>().gameObject).onClick = (GameObject paoObj)=>{
			//省略OCode , 获取OCode
			string oCode = obj.transform.parent.parent.name;
			// The obstacle root was named with its OCode in ObstacleInit, which is how the rule is
			// found again.
			RuleFarmObstacle obs  =RuleData.GetInstance().GetFarmObstacle().Where(c=>
				c.OCode == oCode).FirstOrDefault();
			//从Resource加载UI模型
			GameObject dialog = NGUITools.AddChild(GameObject.Find("UI Root"),Resources.Load<GameObject>(
				SceneSingleInstance.GetInstance().UIObject + "Farm/RemoveInformation"));

			//2.设置X取消事件
			dialog.transform.GetChild(0).Find("Cancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
				Destroy(dialog);
			}));
			//3.设置圆圈中的产出
			List<RuleObstacleReward> rewards = RuleData.GetInstance().GetFarmObstacleReward();
			// With no reward entry for this code the reward section is hidden and the dialog
			// background shortened by 250.
			if(rewards.Where(c=>c.Code == oCode).FirstOrDefault() == null){
				dialog.transform.GetChild(0).Find("Reward").gameObject.SetActive(false);
				dialog.transform.GetChild(0).GetComponent<UISprite>().height -= 250;
			}
			//4.等级大于就弹出等级小于,否则就进行物品判断
			if(UserData.Instance().OwnerInfo.Player.PlayerLevel < obs.PlayerLevel && UserData.Instance().OwnerInfo.Player.PlayerLevel != 0){
				dialog.transform.GetChild(0).Find("Require/1").gameObject.SetActive(true);
			}else{
				Transform require = dialog.transform.GetChild(0).Find("Require/2");
				require.gameObject.SetActive(true);
				//6.设置消耗的魔力, 图表后面的显示数字
				require.Find("Magic").GetComponentInChildren<UILabel>().text = obs.MagicValue.ToString();
				//7.设置消耗的金子
				require.Find("Coin").GetComponentInChildren<UILabel>().text = obs.NeedCount.ToString();
				//8.判断金钱和魔力的数目是否大于铲除需要的金钱和魔力值
				if(obs.NeedCount > UserData.Instance().OwnerInfo.Player.PlayerGold){
					// A short resource is shown by recoloring its cost label.
					require.Find("Coin").GetComponentInChildren<UILabel>().color = SceneSingleInstance.GetInstance().GetColor(236,28,27,255);
				}
				if(obs.MagicValue >UserData.Instance().OwnerInfo.Player.MagicValue){
					require.Find("Magic").GetComponentInChildren<UILabel>().color = SceneSingleInstance.GetInstance().GetColor(236,28,27,255);
				}
				// Sure gets a handler only when both gold and magic cover the cost; otherwise
				// clicking it does nothing here.
				if(!(obs.NeedCount > UserData.Instance().OwnerInfo.Player.PlayerGold || obs.MagicValue > UserData.Instance().OwnerInfo.Player.MagicValue)){
					//9.Sure按钮
					UIEventListener.Get(dialog.transform.GetChild(0).Find("Sure").gameObject).onClick=(sure)=>{
						FarmService.CtosAction(2,0,obj.transform.parent.parent.name,  string.Empty,0,0,0,
							string.Empty ,(ObRes)=>{
								// OType 3 and OType 6 or 12 use their own animations, the latter
								// also spawning a leaves particle; every other type uses the 1x1
								// animation.
								if(obs.OType == 3){
									RemoveObstacle(obj,"Animation/Farm/NC_CaoCong1X2");
								}else if(obs.OType == 6 || obs.OType == 12){
									RemoveObstacle(obj,"Animation/Farm/NC_DaShuA");
									GameObject particle = Resources.Load<GameObject>("Animation/Farm/LeavesParticle");
									GameObject particleObj = Instantiate(particle);
									particleObj.transform.parent = obj.transform;
									particleObj.transform.localPosition = new Vector3(0,1,-5);
								}
								else{
									RemoveObstacle(obj,"Animation/Farm/NC_1X1");
								}
								// Looks the rule up again by the root name to clear the same area
								// that ObstacleInit marked.
								RuleFarmObstacle space = RuleData.GetInstance().GetFarmObstacle().FirstOrDefault(c=>c
									.OCode == obj.transform.parent.parent.name);
								GameSingleInstance.GetInstance().Calculate(space.X + space.AreaX - 1,space.Y,space.AreaX,space.AreaY,0,0,true,0);

								//kill the sure Dialog and kill the Paopao
								Destroy(dialog);
								Destroy(pao);
							});
					};
				}
			}

		//Destroy 气泡 Coroutine 但是 Destroy不会停止Coroutine 需要用StopCoroutine
		};//end of Paopao Click 处理
		// Started by name so StopGameobjectListener can stop it by name; Destroy on the bubble
		// alone does not stop the coroutine.
		StartCoroutine("GameobjectListener",pao);
	}
	public void StopGameobjectListener(){
		StopCoroutine("GameobjectListener");
	}
	/// <summary>
	/// Counts frame time up to five seconds, then destroys the object unless it has already been
	/// destroyed.
	/// </summary>
	public IEnumerator GameobjectListener(GameObject obj){
		float _time = 0;
		while(_time < 5f){
			_time += Time.deltaTime;
			yield return 0;
		}
		if(obj != null)
		Destroy(obj);
	}
	/// <summary>
	/// The collider is disabled first so the obstacle takes no further clicks during the animation.
	/// The Animation is added to the obstacle root, which AnimationListener destroys when the clip
	/// stops playing.
	/// </summary>
	void RemoveObstacle(GameObject obj,string name,bool autoDestroy = true){
		obj.GetComponentInChildren<CircleCollider2D>().enabled = false;
		//让GameObject产生特效动画 , 禁用Collider2D , 动画播放完后销毁
		AnimationClip animationClip = Resources.Load<AnimationClip>(name);
		Animation animation= obj.transform.parent.parent.gameObject.AddComponent<Animation>();
		animation.AddClip(animationClip,"obs");
		animation.Play("obs");
		if(autoDestroy)
		StartCoroutine(AnimationListener(animation));

	}
	/// <summary>
	/// Polls once per frame until the clip stops, then destroys the object carrying the Animation.
	/// </summary>
	public IEnumerator AnimationListener(Animation anima){
		while(anima.isPlaying){
			yield return 0;
		}
		Destroy(anima.gameObject);

	}
	/// <summary>
	/// Builds with BuildFlag 0 are skipped, and nothing is created while buildClone is null.
	/// </summary>
	public void FarmInfoManage(){
		SceneSingleInstance ssi = SceneSingleInstance.GetInstance();
		if(ssi.farmInfo != null && ssi.farmInfo.Builds != null && ssi.farmInfo.Builds.Count !=0){
			foreach(Build build in ssi.farmInfo.Builds){
				// Cultivate builds become clickable land drawn from farmSprite with their seed
				// attached; every other type is drawn from buildingSprites.
				if(buildClone != null && build.BuildFlag != 0 ){
					if(build.BuildType == (int)EBuildType.Cultivate){
						GameObject buildTemp = GameSingleInstance.GetInstance().playerOption.CreateStuff
							(this.farmSprite,buildClone, build, 0);
						buildTemp.GetComponentInChildren<UIEventListener>().onClick += LandClick;
						// LandClick parses the root's name as the land id, so this name must stay
						// the BuildId.
						buildTemp.name = build.BuildId.ToString();
						SeedInfo seed = SceneSingleInstance.GetInstance().farmInfo.SeedInfos.Where(c=>
							c.LandId == build.BuildId).FirstOrDefault();
						SeedInit(seed,buildTemp);
					}else{
						GameSingleInstance.GetInstance().playerOption.
							CreateStuff(buildingSprites,
								buildClone, build, 0);
					}
				}
			}
		}
	}
	void CreateSeed(){
	}
	#region 播种操作
	/// <summary>
	/// The panel lists seeds the player's magic and level allow; when some are excluded, the next
	/// entry of the full list is appended and shown locked.
	/// </summary>
	public void LandClick(GameObject obj){
		if(UIStatus.FriendId != 0){return;}
		//记录土地ID,永远针对的是父级 Parent
		if(planting  == true && !plantManage.gameObject.activeSelf){
			// Seeds carry a Param component, so land that already has a seed does not open the
			// panel.
			if(obj.transform.root.GetComponentInChildren<Param>() != null){return;}
			plantManage.gameObject.SetActive(true);
			plantManage.Find("Title").GetComponent<UISprite>().spriteName = "Farm_PlantingWord";
			int magicValue = UserData.Instance().OwnerInfo.Player.MagicValue;
			int playerLevel = UserData.Instance().OwnerInfo.Player.PlayerLevel;
			List<RuleFarmSeed> seeds = RuleData.GetInstance().GetFarmSeeds().Where(c=>
				c.MagicValue <= magicValue && ! (c.PlayerLevel >playerLevel)
				).ToList();

			bool locked = seeds.Count != RuleData.GetInstance().GetFarmSeeds().Count;
			if(locked){
				// Example: five rule seeds, three qualify; entry [3] of the full list is added and
				// shown locked.
				seeds.Add(RuleData.GetInstance().GetFarmSeeds()[seeds.Count]);
			}
			Transform grid = plantManage.Find("Scroll View/Grid");
			for(int i = 0;i < seeds.Count;i++){
				GameObject item = PlantInfoInit(NGUITools.AddChild(grid.gameObject,PlantItem),seeds[i].Name,seeds[i].NeedTime,seeds[i].NeedCount.ToString(),
					farmSprite.FirstOrDefault(c=>c.name == seeds[i].Code + "_3"));
				item.transform.localPosition = new Vector3(300 * i,0,0);
				if(i == seeds.Count - 1  && locked){
					item.transform.Find("Lock").gameObject.SetActive(true);	
				}
				// The click handler reads this name back as the seed code for the request.
				item.name = seeds[i].Code;
				UIEventListener.Get(item).onClick = (click)=>{
					PlantManageEmptyClick(grid);
					// The panel is emptied and hidden before the request; the seed appears only
					// when the reply arrives.
					FarmService.CtosAction(4,0,string.Empty , click.name, int.Parse(obj.transform.root.name) ,0,0,string.Empty,
						(res)=>{
							SeedInfo seed = res as SeedInfo;
							SceneSingleInstance.GetInstance().farmInfo.SeedInfos.Add(seed);
							SeedInit(seed,obj.transform.root.gameObject);

						});

				};
			}
			
		}

	}
	/// <summary>
	/// Destroy takes effect at frame end, so the children remain indexable through this loop.
	/// </summary>
	public void PlantManageEmptyClick(Transform grid){
		for(int i = 0;i < grid.childCount;i++){
			Destroy(grid.GetChild(i).gameObject);
		}
		plantManage.gameObject.SetActive(false);
	}
	/// <summary>
	/// Fills a panel item and returns it so the caller can position and name it; the picture is
	/// fitted to 220 by 170.
	/// </summary>
	GameObject PlantInfoInit(GameObject obj,string name ,int needTime , string cost ,Sprite texture){
		obj.transform.Find("Label").GetComponent<UILabel>().text = name;
		obj.transform.Find("Content/Time").GetChild(0).GetComponent<UILabel>().text  = GetSeedTime(needTime);
		obj.transform.Find("Content/Coin").GetChild(0).GetComponent<UILabel>().text = cost;
		UI2DSprite sprite = obj.transform.Find("Sprite").GetComponent<UI2DSprite>();
		sprite.sprite2D = texture;
		SceneSingleInstance.GetInstance().SetTexturePerfect(sprite,220,170);
		return obj;
	}
	/// <summary>
	/// Does nothing for a null seed. Otherwise creates a clickable seed object on the land's first
	/// child, registers it with the timer and sets its sprite and any water bubble.
	/// </summary>
	public void SeedInit(SeedInfo seed ,  GameObject buildTemp){

		if(seed != null){
			GameObject seedObj = new GameObject(seed.SId.ToString());
			seedObj.transform.parent = buildTemp.transform.GetChild(0);
			seedObj.transform.localPosition = new Vector3(0,0,-0.01f);
			CircleCollider2D collider = seedObj.AddComponent<CircleCollider2D>();
			collider.isTrigger = true;
			// Widened so the seed is easier to hit than the size taken from an empty renderer.
			collider.radius += 0.3f;
			seedObj.AddComponent<Param>().data = seed;
			seedObj.AddComponent<SpriteRenderer>();
			seedObj.layer = LayerMask.NameToLayer("Plant");
			RuleFarmSeed seedData = RuleData.GetInstance().GetFarmSeed(seed.SeedCode);
			// Example: NeedTime 600, Remain 150 gives 0.75, which shows the "_2" sprite.
			float value = (float)(seedData.NeedTime - seed.Remain) / seedData.NeedTime;
			SetSeedSets(seedObj,seed,seedData.NeedTime);
			SeedModify(seedObj,value , seed);
			SeedWaterModify(seedObj,seed);
			UIEventListener.Get(seedObj).onClick = (seedClick)=>{
				if(UIStatus.FriendId != 0){return;}
				// The info panel opens only outside building editing and while the seed has no
				// bubble child.
				if(! GameSingleInstance.GetInstance().buildingEditor && seedClick.transform.childCount == 0){
					SeedInfo seedInfo = seedClick.GetComponent<Param>().data as SeedInfo;
					RuleFarmSeed data = RuleData.GetInstance().GetFarmSeed(seedInfo.SeedCode);
					GameObject seedInfoObj = NGUITools.AddChild(GameObject.Find("UI Root"), SeedInformation);
					// Places the panel at the seed's screen position mapped into widget space.
					seedInfoObj.transform.Find("1").localPosition = GetUIPositionFromWorld(seedClick.transform.position);
					seedInfoObj.transform.Find("1/Content/Sprite/Label").GetComponent<UILabel>().text = data.Name;
					seedInfoObj.transform.Find("1/Content/Sprite/Slider/Label").GetComponent<UILabel>().text = GetSeedTime(seedInfo.Remain);
					seedInfoObj.GetComponentInChildren<UISlider>().value = GetSeedSliderValue(data.NeedTime,seedInfo.Remain);
					//AddChild能够对Depth影响
					UIEventListener.Get(seedInfoObj.transform.Find("1/manure").gameObject).onClick = (manureClick)=>{//设置施肥事件 
						// seed and seedInfo are the same object stored in Param, so the fertilizer
						// reply updates the timer's data as well.
						Destroy(seedInfoObj);
						//把施肥物体动态添加到播种管理器下
						plantManage.gameObject.SetActive(true);
						plantManage.Find("Title").GetComponent<UISprite>().spriteName = "Farm_ManureWord";
						List<RuleFarmFertilizer> fertilizers = RuleData.GetInstance().GetFarmFertilizer();
						Transform grid = plantManage.Find("Scroll View/Grid");
						for(int i = 0;i < fertilizers.Count;i++){
							GameObject item = PlantInfoInit(NGUITools.AddChild(grid.gameObject,PlantItem),fertilizers[i].FName,fertilizers[i].AddTime,fertilizers[i].NeedCount.ToString(),
								farmSprite.FirstOrDefault(c=>c.name == fertilizers[i].FCode));
							// Fertilizer prices use a diamond icon instead of coin.
							item.transform.Find("Content/Coin").GetComponent<UISprite>().spriteName = 
								"ClothesShop_DiamondIconSmall";
							item.transform.localPosition = new Vector3(300 * i,0,0);
							item.name = fertilizers[i].FCode;
							UIEventListener.Get(item).onClick = (fertilizersClick)=>{
								FarmService.CtosAction(12,0,fertilizersClick.name , string.Empty,0,seedInfo.SId,0,string.Empty,  (fertilizersResponse) =>{
									//实现施肥逻辑 .
									int fertilizersValue = (int)fertilizersResponse;
									// Example: Remain 100 and a returned 150 gives -50, clamped to
									// 0, so the seed shows as ripe and the timer stops counting
									// it.
									seedInfo.Remain -= fertilizersValue;
									seedInfo.Remain = seedInfo.Remain > 0 ? seedInfo.Remain : 0 ;
									float value1 = (float)(seedData.NeedTime - seed.Remain) / seedData.NeedTime;
									SeedWaterModify(seedObj,seed);
									SeedModify(seedObj,value1 , seedInfo);
									PlantManageEmptyClick(grid);
								});

							};
						}
					};
					UIEventListener.Get(seedInfoObj.transform.Find("1/remove").gameObject).onClick = (removeClick) =>{
						FarmService.CtosAction(6,0,string.Empty , string.Empty,0,seedInfo.SId,0,string.Empty,  (removeResponse) =>{
							Destroy(seedObj);
							Destroy(seedInfoObj);
							// If no entry matches, FirstOrDefault yields a default SeedSet that
							// Remove does not find, so nothing is removed.
							seedSets.Remove(seedSets.FirstOrDefault(c=>c.obj == seedObj));
							SceneSingleInstance.GetInstance().farmInfo.SeedInfos.Remove(seedInfo);
						});
					};
					UIEventListener.Get(seedInfoObj.transform.Find("1/accelerate").gameObject).onClick = 
						(accelerateClick)=>{
						FarmService.CtosAction(13,0,string.Empty , string.Empty,0,seedInfo.SId,0,string.Empty,  (accelerate) =>{
							// Zeroing both counters and passing 1 shows the ripe sprite with its
							// pick bubble.
							seedInfo.Remain = 0;
							seedInfo.RemainWater = 0;
							SeedModify(seedObj,1f , seedInfo);
							Destroy(seedInfoObj);
						});
					};

					

				}
			};

		}
	}
	/// <summary>
	/// Chooses the sprite from growth progress; from 1 upward it shows the ripe sprite and a pick
	/// bubble whose reply removes the seed from the scene, seedSets and farmInfo.SeedInfos.
	/// </summary>
	void SeedModify(GameObject seedObj , float value ,SeedInfo seed ){
		if(value < 0.3f){
			seedObj.GetComponent<SpriteRenderer>().sprite = farmSprite.Where(c=>c.name == "FarmSeed").FirstOrDefault();
		}else if( value >= 0.3f && value < 0.7f){
			seedObj.GetComponent<SpriteRenderer>().sprite = farmSprite.Where(c=>c.name == seed.SeedCode + "_1").FirstOrDefault();
		}else if(value >=0.7f && value <1){
			seedObj.GetComponent<SpriteRenderer>().sprite = farmSprite.Where(c=>c.name == seed.SeedCode + "_2").FirstOrDefault();
		}else{
			// Removes the first child, such as a water bubble, before the pick bubble is added.
			if(seedObj.transform.childCount != 0){
				Destroy(seedObj.transform.GetChild(0).gameObject);
			}

			seedObj.GetComponent<SpriteRenderer>().sprite = farmSprite.Where(c=>c.name == seed.SeedCode + "_3").FirstOrDefault();

			GameObject pick = Instantiate(paopao);
			pick.name = seed.SId + "_Pick";
			pick.transform.parent = seedObj.transform;
			pick.transform.localPosition = new Vector3(0,1,-1);
			pick.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = pickSprite;
			UIEventListener.Get(pick.GetComponentInChildren<CircleCollider2D>().gameObject).onClick = (paoPick)=>{
				if(UIStatus.FriendId != 0){return;}
				FarmService.CtosAction(6,0,string.Empty , string.Empty,0,seed.SId,0,string.Empty,  (pickResponse) =>{
					Destroy(pick);
					Destroy(seedObj);
					seedSets.Remove(seedSets.FirstOrDefault(c=>c.obj == seedObj));
					SceneSingleInstance.GetInstance().farmInfo.SeedInfos.Remove(seed);
				});
			};
		}
	}
	/// <summary>
	/// Adds a water bubble only when the seed is not growing or its water counter has run out, it
	/// is still unripe, and it has no child yet.
	/// </summary>
	void SeedWaterModify(GameObject seedObj,SeedInfo seed){
		if(seed.Growing == 0 || seed.RemainWater <= 0){
			if(seed.Remain > 0){
			if(seedObj.transform.childCount == 0){
				GameObject pao = Instantiate(paopao);
				pao.name = seed.SId + "_Water";
				pao.transform.parent = seedObj.transform;
				pao.transform.localPosition = new Vector3(0,1,-1);
				pao.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = waterSprite;
				UIEventListener.Get(pao.GetComponentInChildren<CircleCollider2D>().gameObject).onClick = (paoWater) =>{
					FarmService.CtosAction(5,0,string.Empty , string.Empty,0,seed.SId,0,string.Empty,  (waterResponse) => {
						//设置 Growing 时间 减少
						int waterTime = (int)waterResponse;
						seed.Remain -= waterTime;
						// Integer division: NeedTime 600 gives 60 ticks before the next bubble.
						seed.RemainWater = RuleData.GetInstance().GetFarmSeed(seed.SeedCode).NeedTime /10 ;
						// Watering restarts the timer for a seed that had stopped growing.
						if(seed.Growing == 0)
						seed.Growing = 1;
						RuleFarmSeed seedData = RuleData.GetInstance().GetFarmSeed(seed.SeedCode);
						float value = (float)(seedData.NeedTime - seed.Remain) / seedData.NeedTime;
						SeedModify(seedObj,value,seed);
						Destroy(pao);
					});
				};
			}
			}
		}
	}
	/// <summary>
	/// SeedSet is a struct, so the list holds a copy, but seedPoint still points at the shared
	/// SeedInfo.
	/// </summary>
	void SetSeedSets(GameObject _obj , SeedInfo _seedInfo , int _needTime ){
		//声明一个SeedSet变量,赋值后加入列表 .
		SeedSet set;
		set.obj = _obj;
		set.seedPoint = _seedInfo;
		set.needTime = _needTime;
		this.seedSets.Add(set);
	}

	/// <summary>
	/// Fraction of growth done: total 600, remain 150 gives 0.75.
	/// </summary>
	float GetSeedSliderValue(int total , int remain){
		return (float)(total - remain) / total;
	}
	/// <summary>
	/// Formats seconds: 4800 gives hours 1 and minutes 20, with seconds dropped; 125 gives 2
	/// minutes and 5 seconds; 45 gives seconds only.
	/// </summary>
	string GetSeedTime(int value){
		int hours = value / 3600;//3600
		int minutes = (value - hours*3600) / 60;//1:20 =80
		// Ignores hours, but seconds are only shown when hours is zero.
		int seconds = value - minutes*60;
		if(hours >= 1){
			if(minutes !=0)
				return hours + " 小时 " + minutes + " 分";
			else 
				return hours + " 小时 ";
		}else if(hours < 1 && minutes >=1){
			if(seconds !=0)
				return minutes + " 分钟 " + seconds + " 秒";
			else 
				return minutes + " 分钟 ";
		}else {return seconds + " 秒";}
	}

	#endregion

	/// <summary>
	/// Maps screen position into the widget's space centered at its middle. Example: x 1440 on a
	/// 1920 screen gives 0.25 of widget.width.
	/// </summary>
	Vector3 GetUIPositionFromWorld(Vector3 pos){

		Vector3 newPos = Vector3.zero;
		pos  = Camera.main.WorldToScreenPoint (pos);
		// Dividing by screen size and subtracting 0.5 gives a range of -0.5 to 0.5 before scaling.
		newPos.x = (pos.x/Screen.width  - 0.5f) * widget.width;
		newPos.y = (pos.y/Screen.height - 0.5f) * widget.height;
		newPos.z = 0;
		return newPos;
		
	}

	/// <summary>
	/// Returns null when SelectEmptyBuildingPos finds no free spot, which it signals with -1.
	/// </summary>
	public GameObject CreateUserBuild(Build build){
		//根据建筑结构找到建筑数据
		RuleBuildBase rule = RuleData.GetInstance().GetBuild(build.BuildCode);
		//创建建筑墙壁或地板 0墙壁 1地板 默认是地板
		build.Wall = GameSingleInstance.GetInstance ().GetWallOrBuildingIndex(rule.BuildType);
		//根据建筑大小和地板状态、墙壁和地板类型  找到对应的空地
		IPoint ip = GameSingleInstance.GetInstance().SelectEmptyBuildingPos(rule.BuildSizeX,rule.BuildSizeY,build.Wall,build.RotationType);
		//返回对应的坐标  如果等于-1 坐标 说明没有
		if (ip.X != -1 && ip.Y != -1) {
			// New builds are drawn from farmSprite and get the land click handler, like cultivate
			// builds.
			build.StartX = ip.X;
			build.StartY = ip.Y;
			GameObject buildTemp = GameSingleInstance.GetInstance ().
				playerOption.CreateStuff(farmSprite,buildClone, build, 0);
			buildTemp.GetComponentInChildren<UIEventListener>().onClick += LandClick;
			buildTemp.name = build.BuildId.ToString();
			GameSingleInstance.GetInstance ().IntoBuild (build, 1);//判断是否合法  合法则为1
			build.BuildFlag = 2;
			return buildTemp;
		} else {
			return null;
		}
	}
	/// <summary>
	/// Fills floorPointList row by row with isometric positions. Example: cell (0,0) sits at
	/// (-0.32, -0.32) and cell (1,0) at (-0.96, -0.64).
	/// </summary>
	public override void Init ()
	{
		//创建的点位
		Point p = new Point();
		//点阵对象
		IPoint ip = new IPoint();
		//摆放点列表
		floorPointList = new List<Point>();
		int i = 0;
		//初始化摆放点的坐标
		for (int h = 0; h < wallWidth; h++) {
			//第几层地板
			i = h;
			// i starts at the row number and grows by one per column, so floor is h + w + 1;
			// ObstacleInit uses it for depth.
			for (int w = 0; w < wallWidth; w++) {
				//转换成实际对应的游戏坐标
				p.X = -0.64f * h + 0.64f * w - 0.32f;
				p.Y = -0.32f * h - 0.32f * w - 0.32f;
				//读表
				if(GetReadBoxState(h,w)){
					//创建对应坐标的edit地板
					GameObject boxTemp = Instantiate(floorGuidesPrefab, 
					                                 new Vector3(p.X,p.Y,-0.2f) ,
					                                 Quaternion.identity) as GameObject;
					boxTemp.transform.parent = GuidesFile;
					// Guide objects are named "row,column" and exist only for allowed cells.
					boxTemp.name = h + "," + w;
					// Cells allowed by GetReadBoxState get State 0; the rest are inactive with
					// State 1.
					p.active = true;
					p.State = 0;
				}else{
					p.active = false;
					p.State = 1;
				}
				
				
				//层数
				p.floor = i + 1;
				//地面的索引
				ip.X = h;
				ip.Y = w;
				p.iPoint = ip;
				//写入list
				floorPointList.Add(p);
				i += 1;
			}
		}
	}

	#region 谷仓操作
	/// <summary>
	/// The reply's outputs fill the first slots of the storehouse, one per output. Clicking a slot
	/// opens a sell panel whose quantity and price update together.
	/// </summary>
	public void OpenStoreHouse(){
		FarmService.CtosAction(7,0,string.Empty , string.Empty,0,0,0,string.Empty,  (obj)=>{
			List<PlantsOutPut> plants = obj as List<PlantsOutPut>;
			GameObject store = NGUITools.AddChild(GameObject.Find("UI Root"), 
			                                      Resources.Load(SceneSingleInstance.GetInstance().UIObject + "Farm/StoreHouse") as GameObject);
			UISprite[] sprites = store.GetComponentInChildren<UICenterOnChild>().transform.GetChild(0).GetComponentsInChildren<UISprite>();
			for(int i = 0; i < plants.Count; i++){
				sprites[i].gameObject.AddComponent<Param>().data = plants[i];
				UI2DSprite sprite = sprites[i].GetComponentInChildren<UI2DSprite>();
				sprite.sprite2D =farmSprite.FirstOrDefault(c=>c.name == plants[i].oCode);
				sprite.name = plants[i].oCode;
				SceneSingleInstance.GetInstance().SetTexturePerfect(sprite , 100 , 100);
				sprites[i].GetComponentInChildren<UILabel>().text = plants[i].oCount.ToString();
				NGUITools.AddWidgetCollider(sprites[i].gameObject);
				UIEventListener.Get(sprites[i].gameObject).onClick = (plantItem) =>{
					GameObject deal = NGUITools.AddChild(GameObject.Find("UI Root"), 
					                                     Resources.Load(SceneSingleInstance.GetInstance().UIObject + "Farm/PlantDeal") as GameObject);
					PlantsOutPut plantsOutPut = plantItem.GetComponent<Param>().data as PlantsOutPut;
					RuleFarmOutput ruleOutPut = RuleData.GetInstance().GetFarmOutput(plantsOutPut.oCode);
					// The sell panel opens just to the right of the clicked slot.
					deal.transform.GetChild(0).position = plantItem.transform.position + new Vector3(0.6f,0,0);
					ChangeOutPutPrice(deal.transform.Find("Content/Middle/Label").GetComponent<UILabel>(),ruleOutPut.SellGold,1);
					deal.transform.Find("Content/Middle/Decrease").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
						UILabel input = deal.transform.Find("Content/Middle/Input").GetChild(0).GetComponent<UILabel>();
						// The quantity stays between 1 and the stored count; the price label is
						// SellGold times quantity, for example 5 by 3 gives 15.
						if( int.Parse( input.text) > 1){
							input.text = (int.Parse( input.text) - 1).ToString();
							ChangeOutPutPrice(deal.transform.Find("Content/Middle/Label").GetComponent<UILabel>(),ruleOutPut.SellGold,int.Parse( input.text));
						}
					}));
					deal.transform.Find("Content/Middle/Increase").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
						UILabel input = deal.transform.Find("Content/Middle/Input").GetChild(0).GetComponent<UILabel>();
						if( int.Parse( input.text) < plantsOutPut.oCount){
							input.text = (int.Parse( input.text) + 1).ToString();
							ChangeOutPutPrice(deal.transform.Find("Content/Middle/Label").GetComponent<UILabel>(),ruleOutPut.SellGold,int.Parse( input.text));
						}
					}));
					// The reply closes both panels and shows a float alert.
					deal.transform.Find("Content/Sell").GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
						UILabel input = deal.transform.Find("Content/Middle/Input").GetChild(0).GetComponent<UILabel>();
						FarmService.CtosAction(8,0,plantsOutPut.oCode , string.Empty,0,0,int.Parse(input.text),string.Empty,  (last) =>{
							Destroy(store);
							Destroy(deal);
							AlertHelper.ShowFloatAlert("出售成功！");
						});
					}));
				};
			}
		});
	}
	#endregion

	#region 好友
	/// <summary>
	/// Uses the cached friend list when present; otherwise it fetches, caches and shows it.
	/// </summary>
	public void FarmFriendButtonClick(){
		if(SceneSingleInstance.GetInstance().friendInfo != null){
			FriendInfoManage(SceneSingleInstance.GetInstance().friendInfo);
		}else {
			FriendService.CtosAction (7, 0, string.Empty, int.MaxValue, 1, 2 , 0 , (obj) => {
				FriendInfo friends = obj as FriendInfo;
				SceneSingleInstance.GetInstance().friendInfo = friends;
				FriendInfoManage(friends);
			});
		}
	}
	/// <summary>
	/// Runs only while the shared panel is hidden. The first item requests a random farm; the rest
	/// are friends placed 300 apart after it.
	/// </summary>
	void FriendInfoManage(FriendInfo friends){
		if(! plantManage.gameObject.activeSelf){
			plantManage.gameObject.SetActive(true);
			plantManage.Find("Title").GetComponent<UISprite>().spriteName = "Farm_FriendWord";
			Transform grid = plantManage.Find("Scroll View/Grid");
			GameObject random = NGUITools.AddChild(grid.gameObject,FriendItem);
			random.transform.localPosition = new Vector3(0,0,0);
			random.name = "random";//不要Name,不可能等于
			UITexture rTexture = random.transform.Find("Texture").GetComponent<UITexture>();
			random.transform.Find("Label").GetComponent<UILabel>().text = "随机拜访";
			// A placeholder player with an empty face and role 1 supplies the random item's
			// picture.
			Player p = new Player();
			p.SmallFace = string.Empty;
			p.PlayerRole = 1;
			SceneSingleInstance.GetInstance().FaceRoundedSquare(p,rTexture,true,200,200,true);
			UIEventListener.Get(random).onClick = (visitClick)=>{ //RequestItem
			//如果好友随机拜访私有id是用户自身PlayerId由协议决定,如果拜访id是好友ID
				FarmService.CtosAction(14,0,string.Empty,  string.Empty,0,0,0,string.Empty, (visitObj)=>{
					SceneSingleInstance.GetInstance().farmInfo = visitObj as FarmInfo;
					UIStatus.FriendId = SceneSingleInstance.GetInstance().farmInfo.Player.PlayerId;
					SceneSingleInstance.GetInstance().friendPlayerInfo = SceneSingleInstance.GetInstance().farmInfo.Player;
					SceneSingleInstance.GetInstance().ChangeScene("Farm");
				});
			};
			for(int i = 0 ; i < friends.Players.Count ; i++){
				GameObject friend = NGUITools.AddChild(grid.gameObject,FriendItem);
				friend.transform.localPosition = new Vector3(300 * i + 300,0,0);
				//如果回调好友拜访出错说明没有.
				friend.name = friends.Players[i].PlayerId.ToString();//不要Name,不可能等于
				UITexture texture = friend.transform.Find("Texture").GetComponent<UITexture>();
				friend.transform.Find("Label").GetComponent<UILabel>().text = friends.Players[i].NickName;
				friend.AddComponent<Param>().data = friends.Players[i];
				SceneSingleInstance.GetInstance().FaceRoundedSquare(friends.Players[i],texture,true,200,200,true);
				UIEventListener.Get(friend).onClick = (click)=>{ //RequestItem
					// The item name holds the friend's PlayerId, set when the list was built.
					UIStatus.FriendId = int.Parse(click.name);//拜访的ItemCode
					FarmService.CtosAction(1,UIStatus.FriendId,  string.Empty , string.Empty,0,0,0,string.Empty, (farmObj)=>{
						SceneSingleInstance.GetInstance().farmInfo = farmObj as FarmInfo;
						SceneSingleInstance.GetInstance().ChangeScene("Farm");
						SceneSingleInstance.GetInstance().friendPlayerInfo = click.GetComponent<Param>().data as Player;
					});
				};
			}
		}
	}
	#endregion
	public void MakeFriendsButton(){
		//记得等于空 .
		SceneSingleInstance.GetInstance().friendInfo = null;
		//当前Player的最新FriendInfo被更何成最初的Player信息
		FriendService.CtosAction((int)FriendType.ATT,SceneSingleInstance.GetInstance().friendPlayerInfo.PlayerId, string.Empty ,0,0,0,0,(makeFriend)=>{
			UIRoot.Find("SubView/MakeFriends").gameObject.SetActive(false);
		});
	}
	/// <summary>
	/// Clears LoadOwner before loading the Main scene.
	/// </summary>
	public void GoFriendHouseButton(){//好友里面的回家按钮
		UIStatus.LoadOwner = false;
		SceneSingleInstance.GetInstance().ChangeScene("Main");

	}
	public void GoHomeButton() {//自身庄园里的回家按钮
		// Set before the request so FriendId 0 is sent and the Farm scene reloads as the player's
		// own farm.
		UIStatus.FriendId = 0;
		FarmService.CtosAction(1,UIStatus.FriendId,  string.Empty , string.Empty,0,0,0,string.Empty, (farmObj)=>{
			SceneSingleInstance.GetInstance().farmInfo = farmObj as FarmInfo;
			SceneSingleInstance.GetInstance().friendPlayerInfo = null;
			SceneSingleInstance.GetInstance().ChangeScene("Farm");
		});
	}
	public void ChangeOutPutPrice(UILabel label , int ratio , int num ){
		label.text = (num * ratio).ToString();
	}



	/// <summary>
	/// Refreshes builds first, then disables this collider and runs the parent button's click
	/// delegates.
	/// </summary>
	public void FarmBuildsRequest(BoxCollider2D box){
		FarmService.CtosAction(10, 0, string.Empty,string.Empty, 0,0,0,string.Empty, (obj) =>
		                       {
			SceneSingleInstance.GetInstance().farmInfo.Builds = obj as List<Build>;
			box.enabled = false;
			EventDelegate.Execute(box.transform.parent.GetComponent<UIButton>().onClick);
		});
	}
	/// <summary>
	/// 保存操作
	/// </summary>
	public void SaveBuilding(){
		// Only with pending building changes: sends them as JSON without waiting for a reply,
		// removes the selected building, clears the pending list and sets BuildChange.
		if(GameSingleInstance.GetInstance().buildInfos.Count != 0){
			//先序列化上传之后将 beginBuildList  变为 现在的
			string context = JsonHelper.ToJson(GameSingleInstance.GetInstance().buildInfos);
			//调取网络模块进行传输
			//通知建筑已经变更.
			FarmService.CtosAction(11,0,string.Empty , string.Empty,0,0,0, context ,null);
			DeleteErrorBuilding();
			GameSingleInstance.GetInstance().buildInfos.Clear();
			UIStatus.BuildChange = true;
		}
	}
	//删除错误建筑
	public void DeleteErrorBuilding(){
		// Finds the object named "Circle"; an editor-flagged build loses only the circle, any
		// other build is destroyed from its root.
		GameObject obj = GameObject.Find("Circle");
		if(obj != null){
			PlayerOP player = obj.transform.root.gameObject.GetComponent<PlayerOP>();
			player.DeleteAssistBox();
			Build build = player.build;
			//本身就存在的建筑物 灰色
			if(build.BuildFlag == (int)BuildFlag.EditorBuild){
				Destroy(obj);
			}else //全新的建筑物 kill
			Destroy(obj.transform.root.gameObject);
		}
	}
	public void BackToWorld(){
		// The lists are cleared before farmInfo is dropped, so any other holder of the same lists
		// sees them empty.
		SceneSingleInstance.GetInstance().farmInfo.Builds.Clear();
		SceneSingleInstance.GetInstance().farmInfo.ObstacleCodes.Clear();
		SceneSingleInstance.GetInstance().farmInfo.SeedInfos.Clear();
		SceneSingleInstance.GetInstance().farmInfo = null;
		SceneSingleInstance.GetInstance().ChangeScene("World");
	}
	/// <summary>
	/// 重置操作
	/// </summary>
	public void ResetBuildings(){
		// Pending changes are reset from farmInfo.Builds before the current level is reloaded.
		if(GameSingleInstance.GetInstance().buildInfos.Count != 0){
			UserData.Instance().ResetBuildLists(SceneSingleInstance.GetInstance().farmInfo.Builds);
		}
		SceneSingleInstance.GetInstance().loadCloud = false;
		Application.LoadLevelAsync (Application.loadedLevel);
	}
	public void FarmDiaryButton(){
		FarmService.CtosAction(9,0,string.Empty , string.Empty,0,0,0,string.Empty,  (diaryObj) =>{
			List<MessageInfo> infos = diaryObj as List<MessageInfo>;
			Transform content = UIRoot.Find("ComContent");
			content.gameObject.SetActive(true);
			UITextList textList = content.GetChild(0).GetComponent<UITextList>();
			// Entries are appended to the text list; CloseTextList is what empties it.
			for(int i = 0 ; i < infos.Count ; i++){
				textList.Add(GetMessageInfo(infos[i]));
			}
		});
	}
	/// <summary>
	/// Uses NGUI color tags; MessageType 1 picks the visit text and any other value the watering
	/// text.
	/// </summary>
	string GetMessageInfo(MessageInfo value){
		return	" [6C4832FF]" + value.CreateTime + "[-] [F18E51FF]" + value.Name + "[-]"	+ (
			value.MessageType == 1	? "[6C4832FF]来你的庄园参观[-]" :
			"[6C4832FF]来你的庄园帮忙[-] [34973DFF]浇水[-]");
	}
	public void CloseTextList(UITextList textList){
		textList.Clear();
	}
	/// <summary>
	/// Pairs a seed's scene object with its shared SeedInfo and its full growth time.
	/// </summary>
	[Serializable]
	public struct SeedSet{
		public GameObject obj;
		public SeedInfo seedPoint;
		public int needTime;
	}
	#region 方法

	//允许活动的区域
	public bool GetReadBoxState(int x , int y){
		// Allowed cells lie only in rows 1 to 32, with rows 14 to 19 allowing two column ranges.
		// Example: (3,10) is allowed, (3,8) is not, and (14,26) is allowed.
		bool state = true;
		//左角
		if(x == 1){
			if(y >= 12 && y <= 15){
			}else
				state = false ;
		}else if(x == 2){
			if(y >= 11 && y <= 20){
			}else
				state = false ;
		}else if(x==3){
			if(y >= 9 && y <= 21){
			}else
				state = false ;
		}else if(x == 4){
			if(y >= 9 && y <= 22){
			}else
				state = false ;
		}else if(x==5){
			if(y >= 9 && y <= 22){
			}else
				state = false ;
		}else if(x==6){
			if(y >= 9 && y <= 22){
			}else
				state = false ;
		}else if(x==7){
			if(y >= 9 && y <= 22){
			}else
				state = false ;
		}else if(x==8){
			if(y >= 9 && y <= 21){
			}else
				state = false ;
		}else if(x==9){
			if(y >= 9 && y <= 20){
			}else
				state = false ;
		}else if(x==10){
			if(y >= 9 && y <= 18){
			}else
				state = false ;
		}else if(x == 11){
			if(y >= 9 && y <= 17){
			}else
				state = false ;
		}else if(x == 12){
			if(y >= 3 && y <= 8){
			}else
				state = false ;
		}else if(x == 13){
			if(y >= 1 && y <= 8){
			}else
				state = false ;
		}else if(x == 14){
			if(y >= 1 && y <= 8){
			}else if(y >= 26 && y <= 27){
			}
			else{
				state = false ;
			}
		}else if(x == 15){
			if(y >= 1 && y <= 9){
			}else if(y >= 25 && y <= 28){
			}else
				state = false ;
		}else if(x == 16){
			if(y >= 1 && y <= 9){
			}else if(y >= 24 && y <= 28){
			}else
				state = false ;
		}else if(x == 17){
			if(y >= 1 && y <= 10){
			}else if(y >= 23 && y <= 28){
			}else
				state = false ;
		}else if(x==18){
			if(y >= 2 && y <= 13){
			}else if(y >= 21 && y <= 28){
			}else
				state = false ;
		}else if(x==19){
			if(y >= 2 && y <= 14){
			}else if(y >= 20 && y <= 28){
			}else
				state = false ;
		}else if(x==20){
			if(y >= 3 && y <= 28){
			}else
				state = false ;
		}else if(x==21){
			if(y >= 4 && y <= 29){
			}else
				state = false ;
		}else if(x==22){
			if(y >= 5 && y <= 29){
			}else
				state = false ;
		}else if(x==23){
			if(y >= 6 && y <= 29){
			}else
				state = false ;
		}else if(x==24){
			if(y >= 7 && y <= 29){
			}else
				state = false ;
		}else if(x==25){
			if(y >= 8 && y <= 28){
			}else
				state = false ;
		}else if(x==26){
			if(y >= 9 && y <= 27){
			}else
				state = false ;
		}else if(x==27){
			if(y >= 10 && y <= 26){
			}else
				state = false ;
		}else if(x==28){
			if(y >= 11 && y <= 25){
			}else
				state = false ;
		}else if(x==29){
			if(y >= 12 && y <= 24){
			}else
				state = false ;
		}else if(x==30){
			if(y >= 14 && y <= 23){
			}else
				state = false ;
		}else if(x==31){
			if(y >= 17 && y <= 22){
			}else
				state = false ;
		}else if(x==32){
			if(y >= 18 && y <= 21){
			}else
				state = false ;
		}else
			state = false ;
		// Rows 0 and 33 to 35 fall to the final else and are never allowed.
		return state ;
	}
	#endregion
}
