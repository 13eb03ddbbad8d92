/*
 * Drives a paged friend list that talks to FriendService through callbacks. Each request carries a
 * function code (7 for the list, 4 for search, 9 for details), a page size of 12, a page number,
 * the tab type and the onShow flag. A list reply rebuilds the grid with one page object per 12
 * entries, named by its 0-based index, and fills only page 0. Later pages are requested and filled
 * when UICenterOnChild centres them. Tab clicks, search and the toggle change the shared fields
 * funType, name, type and onShow, and page requests reuse those fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendManager : MonoBehaviour
{

	public UILabel tips;
	public UILabel[] navagations;
	
	public UISprite[] points;
	public GameObject item;
	public GameObject friendInfo;
	public UIGrid grid;
	public UICenterOnChild center;
	public UIScrollView scrollView;
	public UIInput nameInput;
	
	/// <summary>
	/// Set to 1 or 0 by the toggle and sent with every list request.
	/// </summary>
	public int onShow=1;
	/// <summary>
	/// 2, 1 and 3 match the MyAttention, AttentionBoth and AttentMe tabs; the value also picks the
	/// message shown when the list is empty.
	/// </summary>
	public int type=2;
	public string name=string.Empty;
	/// <summary>
	/// 7 for the normal list and 4 after a search, so paging continues whichever mode is active.
	/// </summary>
	public int funType=7;
	
	/// <summary>
	/// Page objects in index order, so FriendLists[i] is named i.
	/// </summary>
	public List<GameObject> FriendLists=new List<GameObject>();
	
	
	
	public int currentPage;
	
	GameObject itemObj;
	
	void Start ()
	{
		EventClick.UnRegisterClick(EventClick.OpenFriendWin);
		
		FriendService.CtosAction(7,0,name,12,1,type,onShow,MyAttentionHelpBack);
		foreach (UILabel item in navagations) {
			UIEventListener.Get(item.transform.parent.gameObject).onClick=Click;
		}
		
		center.onFinished=()=>{
			
			// Page names are indices. Centring page "2" requests page 3 and sets currentPage to 2,
			// so centring the same page again sends nothing.
			if(center.centeredObject!=null&&currentPage!=int.Parse(center.centeredObject.name)){
				FriendService.CtosAction(funType,0,name,12,int.Parse(center.centeredObject.name)+1,type,onShow,PageHelpBack);
				currentPage=int.Parse(center.centeredObject.name);
			}

		};

	}
	
	/// <summary>
	/// Destroys the given object, then turns world dragging back on if the UI Root and its MainView
	/// are found.
	/// </summary>
	public void DeleteUI(GameObject obj){
		Destroy(obj);
		
		GameObject uiRoot=GameObject.Find("UI Root");
		if(uiRoot!=null){
			MainView mainView=uiRoot.GetComponent<MainView>();
			if(mainView!=null){
				mainView.OpenWorldDrag(true);
			}
		}
	}
	
	void PageHelpBack(object obj){
		FriendInfo info=obj as FriendInfo;
		
		if(center.centeredObject!=null){
			// Fills the page that is centred when the reply arrives.
			GetFrientItemInfo(int.Parse(center.centeredObject.name),info.Players,center.centeredObject);
		}
		
	}
	
	void SetFriendInfoSum(FriendInfo info){
		// The three labels show the friend, mutual and attention totals; the points act as badges
		// and stay hidden when there are no new entries.
		navagations[0].text=info.FriendCount+"";
		navagations[1].text=info.BothCount+"";
		navagations[2].text=info.AttentionCount+"";
		
		if(info.NewBothCount>0){
			
			points[0].gameObject.SetActive(true);
			points[0].GetComponentInChildren<UILabel>().text=info.NewBothCount+"";
		
	
		}else{
			
			points[0].gameObject.SetActive(false);
		}
		
		if(info.NewAttentionCount>0){
			points[1].gameObject.SetActive(true);
			points[1].GetComponentInChildren<UILabel>().text=info.NewAttentionCount+"";
		}else{
			points[1].gameObject.SetActive(false);			
		}
	}
	
	/// <summary>
	/// Fills one slot per player, taken in UITexture order, so the page needs at least
	/// players.Count textures. A null or empty list leaves the page as it is. On each slot's
	/// parent, child 2 marks new players and child 0's child 0 is the attention badge.
	/// </summary>
	void GetFrientItemInfo(int pageIndex,List<Player> players,GameObject page){
		if(players==null||players.Count==0)return;
		UITexture[] portraitTexture=page.GetComponentsInChildren<UITexture>();
		
		for(int i=0;i<players.Count;i++){
			
			portraitTexture[i].parent.GetComponentInChildren<UILabel>().text=players[i].PlayerName;
			if(portraitTexture[i].parent.GetComponent<UIEventListener>()==null){
				UIEventListener.Get(portraitTexture[i].parent.gameObject).onClick=FriendClick;
			}
			if(portraitTexture[i].parent.GetComponent<Param>()==null){
				// Param stores the player so that FriendClick can find it later.
				Param pm= portraitTexture[i].parent.gameObject.AddComponent<Param>();
				pm.data=players[i];
			}else{
				portraitTexture[i].parent.GetComponent<Param>().data=players[i];
			}
				

			int index=UnityEngine.Random.Range(1,3);

			SceneSingleInstance.GetInstance().FaceRoundedSquare(players[i],portraitTexture[i],true,256,216,true);
			if(players[i].IsNew==1){
				portraitTexture[i].parent.transform.GetChild(2).gameObject.SetActive(true);
			}else{
				portraitTexture[i].parent.transform.GetChild(2).gameObject.SetActive(false);
			}
			
			if(players[i].IsAttention==1){
				UISprite attend=portraitTexture[i].parent.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
				attend.gameObject.SetActive(true);
				attend.spriteName="Fishing_Selected";

			}
			
			// When both flags are 1, this sprite name replaces the attention one.
			if(players[i].BothAttention==1){
				UISprite bothAttend=portraitTexture[i].parent.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
				bothAttend.gameObject.SetActive(true);
				bothAttend.spriteName="Friend_Connection";
			}
			
			
		}

			
		
		
	}
	
	private void ssss(GameObject go,Vector2 delta){
		print("111");
	}
		
	void FriendClick(GameObject obj){
		Param pm=obj.GetComponentInChildren<Param>();
		Player player=pm.data as Player;
		// Code 9 fetches the player's dresses, and the reply opens a detail window beside this
		// list with the player and the slot.
		FriendService.CtosAction(9,player.PlayerId,string.Empty,0,0,0,0,(o)=>{
			
			List<Dress> dresses=o as List<Dress>;
			GameObject go= NGUITools.AddChild(transform.parent.gameObject,friendInfo);
			FriendDetail fd=go.GetComponent<FriendDetail>();
			
			fd.LoadPlayer(player,obj);
			fd.LoadDress(dresses,player);
			
		});
		
		
		
	}
	
	void CreateFrientItem(List<Player> players,int sum){

			
		int pageCount=0;
		// Rounds the page count up: 25 entries make 2 + 1 = 3 pages, 24 make 2.
		if(sum%12==0){
			pageCount=sum/12;
		}else{
			pageCount=sum/12+1;
		}
			

		
		for(int i=0;i<pageCount;i++){
			GameObject obj=NGUITools.AddChild(grid.gameObject,item);
			
			FriendLists.Add(obj);
			obj.name=i.ToString();

		}
		
		scrollView.ResetPosition()	;
		grid.enabled=true;
		
		// Only page 0 is filled now, and it is the current page; others fill when centred.
		currentPage=0;
		GetFrientItemInfo(0,players,FriendLists[0]);
		
	}
	
	void MyAttentionHelpBack(object obj){
		// Clears the old pages so that every reply rebuilds the grid from scratch.
		DeleteFriendItem();
		
		FriendInfo info=obj as FriendInfo;
		if(type==2){
			if(info.TotalCount<=0){
				tips.text="您还未关注任何好友~";
			}else{
				CreateFrientItem(info.Players,info.TotalCount);
			}
			
		}else if(type==1){
			
			if(info.TotalCount<=0){
				tips.text="您还没有互相关注的好友~";
			}else{
				CreateFrientItem(info.Players,info.TotalCount);
			}
			
		}else if(type==3){
			if(info.TotalCount<=0){
				tips.text="还没有人关注您~";
			}else{
				CreateFrientItem(info.Players,info.TotalCount);
			}
		}

		// Runs even when the list is empty, so the totals stay current.
		SetFriendInfoSum(info);
		
	}
	
	void SearchHelpBack(object obj){
		FriendInfo info=obj as FriendInfo;
		List<Player> list=info.Players;
		
		// Empty results are judged by the returned list, not by TotalCount.
		if(list==null||list.Count<=0){
			
			tips.text="未找到任何与 "+name+" 相关的用户~";
		}else{
			CreateFrientItem(list,info.TotalCount);
		}
	}
	
	/// <summary>
	/// Click lowers the selected tab by 2, and this raises it back, so calling it before each
	/// selection keeps the offsets from piling up.
	/// </summary>
	public void ResetNavagation(){
		
		foreach (UILabel item in navagations) {
			UISprite sprite=item.transform.parent.GetComponent<UISprite>();
			if(sprite.spriteName=="Friend_Tab_1"){
				sprite.spriteName="Friend_Tab_2";
				sprite.transform.localPosition+=Vector3.up*2;
				
				sprite.transform.GetChild(0).GetComponent<UILabel>().color=SceneSingleInstance.GetInstance().NormalBuildColor;
				item.color=SceneSingleInstance.GetInstance().NormalBuildColor;
			}
			
		}
	}
	
	public void SearchFriends(UIInput input){
	
		DeleteFriendItem();
		
		funType=4;
		
		name=input.value;
		FriendService.CtosAction(funType,0,input.value,12,1,type,onShow,SearchHelpBack);
		
	}
	
	public void DeleteFriendItem(){
		// Destroy takes effect at the end of the frame, so childCount stays fixed and every child
		// is visited.
		for(int i=0;i<grid.transform.childCount;i++){
			Destroy(grid.GetChild(i).gameObject);
		}
		FriendLists.Clear();
		
		tips.text=string.Empty;
	}
	
	void Click(GameObject obj){
		// Tab clicks return to the normal list mode, with no search term, and hide the search box.
		funType=7;
		name=string.Empty;
		nameInput.gameObject.SetActive(false);
		
		ResetNavagation();
		
		obj.GetComponent<UISprite>().spriteName="Friend_Tab_1";
		obj.transform.localPosition-=Vector3.up*2;
		
		obj.transform.GetChild(0).GetComponent<UILabel>().color=SceneSingleInstance.GetInstance().BrownColor;
		obj.transform.GetChild(1).GetComponent<UILabel>().color=SceneSingleInstance.GetInstance().BrownColor;
		
		if(obj.name=="MyAttention"){
			
			type=2;
		

		}else if(obj.name=="AttentionBoth"){
			type=1;
			
		}else if(obj.name=="AttentMe"){
			
			type=3;
		}		
		
		FriendService.CtosAction(7,0,string.Empty,12,1,type,onShow,MyAttentionHelpBack);
		

	}

	public void CheckDisplayFriend(UIToggle toggle){
		if(toggle.value){
			onShow=1;
		}else{
			onShow=0;
		}
		
		// In search mode the flag is only stored and is used by the next request.
		if(funType==7){
			FriendService.CtosAction(funType,0,name,12,1,type,onShow,MyAttentionHelpBack);
		}
		
	}

}
