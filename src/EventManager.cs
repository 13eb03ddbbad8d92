/*
 * Shows speech bubbles for events from UserData.EventData over the player and over in-use builds,
 * and handles the player choosing one. LoadEvent picks one random type-1 event for the player's
 * bubble and gives every type-2 event a bubble on a random build with a matching McCode.
 * TriggerEvent passes the chosen event to EventService.CtosAction with CompleteEvent as the
 * callback, then closes the bubbles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void LoadEvent()
	{
		// UIStatus.LoadOwner picks whether the owner's or the friend's in-use builds are searched.
		List<Build> builds = UserData.Instance ().GetUsingBuilds (UIStatus.LoadOwner);		
		List<EventModel> eventDatas = UserData.Instance ().EventData;
		if (eventDatas == null || eventDatas.Count == 0) 
		{
			return;
		}

		List<EventModel> nomalEvents = eventDatas.Where (c => c.EventType == 1).ToList ();
		List<EventModel> alwayEvents = eventDatas.Where (c => c.EventType == 2).ToList ();

		if (nomalEvents.Count > 0) 
		{
			EventModel playerEvent = CommonFunc.GetRandomArray<EventModel> (nomalEvents, 1) [0];

			PlayerMove player = GameSingleInstance.GetInstance ().player;
			string content = CommandFunc.GetPaoPao(playerEvent.EventCode);
			player.ShowPiPao(content,false);

			// A build matches when its McCode equals the event code; with no match only the player
			// bubble shows.
			List<Build> tempBuilds = builds.Where(c=>c.McCode == playerEvent.EventCode).ToList();
			if(tempBuilds.Count > 0) 
			{
				Build build = CommonFunc.GetRandomArray<Build> (tempBuilds, 1) [0];
				PlayerOP buildOp = GameSingleInstance.GetInstance ().GetBuildOp (build.BuildId);
				string paopaoContect = CommandFunc.GetPaoPao(playerEvent.EventCode);
				buildOp.ShowPiPao(paopaoContect,playerEvent);
			}
		}
		

		foreach(EventModel e in alwayEvents)
		{
			List<Build> tempBuilds = builds.Where(c=>c.McCode == e.EventCode).ToList();
			if(tempBuilds.Count > 0) 
			{
				Build build = CommonFunc.GetRandomArray<Build> (tempBuilds, 1) [0];
				PlayerOP buildOp = GameSingleInstance.GetInstance ().GetBuildOp (build.BuildId);
				string paopaoContect = CommandFunc.GetPaoPao(e.EventCode);
				buildOp.ShowPiPao(paopaoContect,e);
			}
		}

	}

	public void TriggerEvent(EventModel eventModel,PlayerOP buildOp)
	{		
		// The player id follows the same LoadOwner flag that LoadEvent used.
		EventService.CtosAction (2,
		                         UIStatus.LoadOwner ? UserData.Instance ().OwnerInfo.Player.PlayerId :
		                         UserData.Instance ().FriendInfo.Player.PlayerId,
		                         eventModel.EventId,CompleteEvent);
		buildOp.ClosePiPao ();

		PlayerMove player = GameSingleInstance.GetInstance ().player;
		if (player != null) 
		{
			player.ClosePiPao();
		}
	}

	private void CompleteEvent(object obj)
	{
		int result = System.Convert.ToInt32 (obj);
		// A zero or negative reply changes nothing; a positive one is added to OwnerInfo's gold
		// whatever LoadOwner is.
		if (result > 0) 
		{
			GameSingleInstance.GetInstance().player.gold = result;
			UserData.Instance().OwnerInfo.Player.PlayerGold += result;
		}
	}

}
