/*
 * Holds one shared set of player data, reached through Instance: the owner's and a visited
 * friend's PlayerInfo, shop lists, event data and fish data. Query methods filter and sort the
 * build, dress and shop lists and return null when the list they need is not loaded. Edit screens
 * use snapshots: CloneBuild or CloneBuilds copies builds into BuildCloneData, and CloneDress
 * copies dresses into DressCloneData. ResetBuildList, ResetBuildLists and UpdateAllDress later
 * write those copies back. Take a snapshot before calling the matching reset, because a reset with
 * an empty build snapshot does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class UserData
{
	public UserData(){}
	private static readonly object syncObject = new object();  // 定义同步锁
	private static UserData _instance;  
	public PlayerInfo OwnerInfo;
	public PlayerInfo FriendInfo;

	public List<ShopInfo> BuildShopInfos;
	public List<ShopInfo> DressShopInfos;

	/// <summary>
	/// Snapshot of builds made by CloneBuild or CloneBuilds; it is emptied by ResetBuildList or
	/// ResetBuildLists after a restore.
	/// </summary>
	public List<Build> BuildCloneData= new List<Build>();
	public List<Dress> DressCloneData;

	/// <summary>
	/// EventManager.LoadEvent reads this list: EventType 1 is a one-off player event and EventType
	/// 2 is always shown.
	/// </summary>
	public List<EventModel> EventData;

	public PlatformInfo PlatformInfo;
	public string FishSceneCode;
	public int LastMsgId;
	public  List<FishInfo> FishInfos;
	/// <summary>
	/// _instance is checked before and again inside the lock, so the lock is taken only while no
	/// instance exists; the public constructor can still make separate instances.
	/// </summary>
	public static UserData Instance()
	{
		if (_instance == null) 
		{
			lock (syncObject) {
				if (_instance == null) 
				{
					_instance = new UserData();
				}
			}
		}
		return _instance;
	}

	/// <summary>
	/// 根据类型获取相应的一级物品类型(装修)
	/// </summary>
	/// <returns>The build by type.</returns>
	/// <param name="subType">Sub type.</param>
	public List<Build> GetBuildByType(int subType)
	{
		if (OwnerInfo == null || OwnerInfo.BuildList == null) 
		{
			return null;
		}
		// 0 means all types. Both branches sort by BuildFlag descending, so applied builds (flag
		// 1, as in GetUsingBuilds) come before flag 0.
		if (subType == 0) 
		{
			return OwnerInfo.BuildList.OrderByDescending (c => c.BuildFlag).ToList ();
		} 
		return OwnerInfo.BuildList.Where (c => c.BuildType == subType).OrderByDescending (c => c.BuildFlag).ToList ();
	}

	public List<Build> GetFarmBuildByType(int subType)
	{
	

		// Reads the farm scene's builds instead of OwnerInfo and has no 0-means-all case.
		if (SceneSingleInstance.GetInstance().farmInfo == null || SceneSingleInstance.GetInstance().farmInfo.Builds == null) 
		{
			return null;
		}
		return SceneSingleInstance.GetInstance().farmInfo.Builds.Where (c => c.BuildType == subType).OrderByDescending (c => c.BuildFlag).ToList ();
			
	}

	/// <summary>
	/// 获取已经应用的所有装修
	/// </summary>
	/// <returns>The using builds.</returns>
	public List<Build> GetUsingBuilds(bool owner = true)
	{
		// owner false reads the visited friend's data.
		PlayerInfo info = owner ? OwnerInfo : FriendInfo;
		if (info == null || info.BuildList == null) 
		{
			return null;
		}
		return info.BuildList.Where (c => c.BuildFlag == 1).ToList ();
	}

	/// <summary>
	/// 根据ID获取一个装修
	/// </summary>
	/// <returns>The build.</returns>
	/// <param name="buildId">Build identifier.</param>
	public Build GetBuild(int buildId, bool owner = true)
	{
		PlayerInfo info = owner ? OwnerInfo : FriendInfo;
		if (info == null || info.BuildList == null) 
		{
			return null;
		}
		// Returns the first build with that id, or null if there is none.
		return info.BuildList.FirstOrDefault (c => c.BuildId == buildId);
	}

	public List<ShopInfo> GetShopInfos(string typeCode, bool isBuild)
	{
		List<ShopInfo> shops = isBuild ? BuildShopInfos : DressShopInfos;
		if (shops == null) 
		{
			return null;
		}
		// Returns null if the shop list is not loaded and an empty list if no TypeCode matches;
		// the result is ordered by ShopTaxis ascending.
		return shops.Where (c => c.TypeCode == typeCode).OrderBy (c => c.ShopTaxis).ToList ();
	}

	public void AddBuilds(List<Build> builds)
	{
		if (OwnerInfo == null) 
		{
			return;
		}
		if (OwnerInfo.BuildList == null) 
		{
			OwnerInfo.BuildList = new List<Build> ();
		}

        // While a snapshot is held, the incoming objects join it so a later reset keeps them. The
        // live list gets copies, so edits to live entries leave the snapshot unchanged.
        if(BuildCloneData != null && BuildCloneData.Count != 0)
        {
            BuildCloneData.AddRange(builds);
        }
		
		OwnerInfo.BuildList.AddRange (BuildClone(builds));
	}

	public void UpdateBuild(Build build)
	{
	}

	/// <summary>
	/// 地板和墙壁目前只能切换
	/// </summary>
	/// <param name="buildType">Build type.</param>
	public void UpdateFloorAndWall(int buildType)
	{
		// Clears BuildFlag on every owned build of this type; a build flagged 1 is first passed to
		// IntoBuild with 2.
		List<Build> builds = OwnerInfo.BuildList.Where (c => c.BuildType == buildType).ToList ();
		foreach (Build preBuild in builds) 
		{
			if (preBuild.BuildFlag == 1) 
			{
				GameSingleInstance.GetInstance ().IntoBuild (preBuild, 2);
			}
			preBuild.BuildFlag = 0;
		}
	}

	public Dress GetDress(int equipId)
	{
		if (OwnerInfo == null || OwnerInfo.DresseList == null || OwnerInfo.DresseList.Count == 0) 
		{
			return null;
		}

		return OwnerInfo.DresseList.FirstOrDefault (c=>c.EquipId == equipId);
	}

	public Dress GetDressByType(string dressType)
	{
		if (OwnerInfo == null || OwnerInfo.DresseList == null || OwnerInfo.DresseList.Count == 0) 
		{
			return null;
		}

		return OwnerInfo.DresseList.FirstOrDefault (c=>c.DressType == dressType);
	}

	public void UpdateDress(Dress dress)
	{
		if (OwnerInfo != null) 
		{
			if (OwnerInfo.DresseList == null) 
			{
				OwnerInfo.DresseList = new List<Dress> ();
			}
			// Keeps at most one dress per DressType. A replaced dress is removed and the new one
			// is added at the end, so list order changes.
			Dress existing = OwnerInfo.DresseList.FirstOrDefault (c => c.DressType == dress.DressType);
			if (existing == null) 
			{
				OwnerInfo.DresseList.Add (dress);
			}
			else 
			{
				OwnerInfo.DresseList.Remove (existing);
				OwnerInfo.DresseList.Add (dress);
			}
		}
	}

	/// <summary>
	/// Copies 13 fields one by one. A field added to Build must also be added here, in CloneBuilds,
	/// both Reset methods, ResetBuild and BuildClone, or a restore will lose it.
	/// </summary>
	public void CloneBuild()
	{
		if (OwnerInfo == null || OwnerInfo.BuildList == null) 
		{
			return;
		}

        if(BuildCloneData == null)
        {
            BuildCloneData = new List<Build>();
        }
        // Clearing first makes a repeated call replace the snapshot rather than append to it.
        BuildCloneData.Clear();
		
		foreach(Build build in OwnerInfo.BuildList)
        {
            Build clone = new Build();
			clone.BuildId = build.BuildId;
			clone.BuildCode = build.BuildCode;
			clone.StartX = build.StartX;
			clone.StartY = build.StartY;
			clone.RotationType = build.RotationType;
			clone.BuildFlag = build.BuildFlag;
			clone.BuildType = build.BuildType;
			clone.Wall = build.Wall;
			clone.AttachmentBuildId = build.AttachmentBuildId;
			clone.IsObstacles = build.IsObstacles;
			clone.EnableCover = build.EnableCover;
			clone.EnableCoverEd = build.EnableCoverEd;
			clone.McCode = build.McCode;
			BuildCloneData.Add(clone);
		}
	}

	public void CloneBuilds(List<Build> buildLists)
	{
		// A null or empty input leaves the previous snapshot untouched; CloneBuild with an empty
		// owner list clears it.
		if (buildLists == null || buildLists.Count == 0 ) 
		{
			return;
		}
		
		if(BuildCloneData == null)
		{
			BuildCloneData = new List<Build>();
		}
		BuildCloneData.Clear();
		
		foreach(Build build in buildLists)
		{
			Build clone = new Build();
			clone.BuildId = build.BuildId;
			clone.BuildCode = build.BuildCode;
			clone.StartX = build.StartX;
			clone.StartY = build.StartY;
			clone.RotationType = build.RotationType;
			clone.BuildFlag = build.BuildFlag;
			clone.BuildType = build.BuildType;
			clone.Wall = build.Wall;
			clone.AttachmentBuildId = build.AttachmentBuildId;
			clone.IsObstacles = build.IsObstacles;
			clone.EnableCover = build.EnableCover;
			clone.EnableCoverEd = build.EnableCoverEd;
			clone.McCode = build.McCode;
			BuildCloneData.Add(clone);
		}
	}

	/// <summary>
	/// 重置装修数据，将页面打开前的数据重新赋值
	/// </summary>
	public void ResetBuildList()
	{
        // Example: a 3-build snapshot and a live list of 5 leave the live list holding 3 fresh
        // copies and the snapshot empty. A second call then does nothing.
        if(BuildCloneData == null || BuildCloneData.Count == 0 )
        {
            return;
        }

        OwnerInfo.BuildList.Clear();
        foreach(Build build in BuildCloneData)
        {
            Build clone = new Build();
			clone.BuildId = build.BuildId;
			clone.BuildCode = build.BuildCode;
			clone.StartX = build.StartX;
			clone.StartY = build.StartY;
			clone.RotationType = build.RotationType;
			clone.BuildFlag = build.BuildFlag;
			clone.BuildType = build.BuildType;
			clone.Wall = build.Wall;
			clone.AttachmentBuildId = build.AttachmentBuildId;
			clone.IsObstacles = build.IsObstacles;
			clone.EnableCover = build.EnableCover;
			clone.EnableCoverEd = build.EnableCoverEd;
			clone.McCode = build.McCode;

            OwnerInfo.BuildList.Add(clone);
		}
		BuildCloneData.Clear ();
	}

	public void ResetBuildLists(List<Build> ownBuilds)
	{
		if(BuildCloneData == null || BuildCloneData.Count == 0 )
		{
			return;
		}
		
		// The caller's list is cleared in place, so every reference to it sees the restored
		// contents.
		ownBuilds.Clear();
		foreach(Build build in BuildCloneData)
		{
			Build clone = new Build();
			clone.BuildId = build.BuildId;
			clone.BuildCode = build.BuildCode;
			clone.StartX = build.StartX;
			clone.StartY = build.StartY;
			clone.RotationType = build.RotationType;
			clone.BuildFlag = build.BuildFlag;
			clone.BuildType = build.BuildType;
			clone.Wall = build.Wall;
			clone.AttachmentBuildId = build.AttachmentBuildId;
			clone.IsObstacles = build.IsObstacles;
			clone.EnableCover = build.EnableCover;
			clone.EnableCoverEd = build.EnableCoverEd;
			clone.McCode = build.McCode;
			
			ownBuilds.Add(clone);
		}
		BuildCloneData.Clear ();
	}

	/// <summary>
	/// Overwrites fields on the existing object, so scene objects that hold a reference to this
	/// build see the restored values.
	/// </summary>
	public void ResetBuild(Build build,Build copy)
	{
		build.BuildId = copy.BuildId;
		build.BuildCode = copy.BuildCode;
		build.StartX = copy.StartX;
		build.StartY = copy.StartY;
		build.RotationType = copy.RotationType;
		build.BuildFlag = copy.BuildFlag;
		build.BuildType = copy.BuildType;
		build.Wall = copy.Wall;
		build.AttachmentBuildId = copy.AttachmentBuildId;
		build.IsObstacles = copy.IsObstacles;
		build.EnableCover = copy.EnableCover;
		build.EnableCoverEd = copy.EnableCoverEd;
		build.McCode = copy.McCode;

	}

	/// <summary>
	/// Returns a new list of copies and does not touch BuildCloneData.
	/// </summary>
	public List<Build> BuildClone(List<Build> builds)
	{
		List<Build> buildLists = new List<Build> ();
		foreach(Build build in builds)
		{
			Build clone = new Build();
			clone.BuildId = build.BuildId;
			clone.BuildCode = build.BuildCode;
			clone.StartX = build.StartX;
			clone.StartY = build.StartY;
			clone.RotationType = build.RotationType;
			clone.BuildFlag = build.BuildFlag;
			clone.BuildType = build.BuildType;
			clone.Wall = build.Wall;
			clone.AttachmentBuildId = build.AttachmentBuildId;
			clone.IsObstacles = build.IsObstacles;
			clone.EnableCover = build.EnableCover;
			clone.EnableCoverEd = build.EnableCoverEd;
			clone.McCode = build.McCode;
			buildLists.Add(clone);
		}
		return buildLists;
	}

	public void CloneDress()
	{
		if (OwnerInfo == null || OwnerInfo.DresseList == null) 
		{
			return;
		}
		// A new list each call replaces any earlier dress snapshot.
		DressCloneData = new List<Dress>();
		foreach(Dress dress in OwnerInfo.DresseList)
		{
			Dress clone = new Dress();
			clone.DressCode = dress.DressCode;
			clone.DressFlag = dress.DressFlag;
			clone.DressNum = dress.DressNum;
			clone.DressType = dress.DressType;
			clone.EquipId = dress.EquipId;
			DressCloneData.Add(clone);

		}
	}

	/// <summary>
	/// 打开装扮后，退出后，将数据重置回之前的信息
	/// </summary>
    public void UpdateAllDress()
    {
		if (OwnerInfo == null || OwnerInfo.DresseList == null || DressCloneData == null) 
		{
			return;
		}

        // Matches by EquipId and restores only DressFlag and DressNum. Dresses added after
        // CloneDress stay as they are, and DressCloneData is not cleared.
        foreach(Dress clone in DressCloneData) {
			Dress dress = clone;
			Dress outfit = OwnerInfo.DresseList.FirstOrDefault (c => c.EquipId == dress.EquipId);
			if (outfit != null) 
			{
				outfit.DressFlag = dress.DressFlag;
				outfit.DressNum = dress.DressNum;
			}
        }
    }
}
