/*
 * Loads game rule tables from the Unity resource "Rule" and answers lookups against them. The
 * resource is XML whose table children each carry a Name attribute and a data child holding JSON
 * text. loadRule copies each table's text into the rule dictionary, then InitRule parses each
 * expected table into a typed list. The lookup methods filter those lists with LINQ and return one
 * of three things: the shared list itself, a fresh filtered list, or the first match or null.
 * GetInstance creates the single instance on first use and loads the tables while rule is still
 * null, so lookups made through it run after loading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Constructed only through GetInstance, so every caller shares one set of parsed tables.
/// </summary>
public class RuleData
{
    /// <summary>
    /// Maps each table name to its raw JSON text; stays null until loadRule reads a non-empty
    /// resource, which is what GetInstance checks to decide whether to load.
    /// </summary>
    public Dictionary<string, string> rule;
    /// <summary>
    /// The shared object handed out by GetInstance; created lazily on the first call.
    /// </summary>
    private static RuleData instance;

    /// <summary>
    /// Private so no second copy of the tables can be built outside GetInstance.
    /// </summary>
    private RuleData()
    {
    }

    /// <summary>
    /// Each list holds the parsed rows of the table with the matching name in rule; all are
    /// assigned in InitRule and are null before it runs, so the getters below depend on loading
    /// having happened first.
    /// </summary>
    private List<RuleRole> RuleRoleSet { get; set; }
    private List<RuleRoleDressType> RuleRoleDressTypeSet { get; set; }
    private List<RuleInitDress> RuleInitDressSet { get; set; }
    private List<RuleBuildType> RuleBuildTypeSet { get; set; }
    private List<RuleBuildBase> RuleBuildBaseSet { get; set; }
    private List<RuleDressBigType> RuleDressBigTypeSet { get; set; }
    private List<RuleDressType> RuleDressTypeSet { get; set; }
    private List<RuleDressBase> RuleDressBaseSet { get; set; }
    private List<RuleSuccessItem> RuleSuccessItemSet { get; set; }
    private List<RuleSuccess> RuleSuccessSet { get; set; }
    private List<RuleSuccessLevel> RuleSuccessLevelSet { get; set; }
    private List<RuleShopSubType> RuleShopSubTypeSet { get; set; }
    private List<RuleShopSubDetail> RuleShopSubDetailSet { get; set; }
    private List<RuleTask> RuleTaskSet { get; set; }
    private List<RuleTaskLevel> RuleTaskLevelSet { get; set; }
    private List<RuleTaskReward> RuleTaskRewardSet { get; set; }
    private List<RuleFishBase> RuleFishBaseSet { get; set; }
    private List<RuleFishPro> RuleFishProSet { get; set; }
    private List<RuleFishSite> RuleFishSiteSet { get; set; }
    private List<RuleBaitBase> RuleBaitBaseSet { get; set; }
    private List<RuleEgg> RuleEggSet { get; set; }
    private List<RuleEggReward> RuleEggRewardSet { get; set; }
    private List<RuleMoney> RuleMoneySet { get; set; }
    private List<RuleMoneyMitemex> RuleMoneyMitemexSet { get; set; }
    private List<RuleGold> RuleGoldSet { get; set; }
    private List<RuleTips> RuleTipSet { get; set; }
    private List<RuleTurntableChest> RuleTurntableChestSet { get; set; }
    private List<RuleStarGift> RuleStarGiftSet { get; set; }
    private List<RuleRoomExtend> RuleRoomExtendSet { get; set; }
    private List<RuleFarmFertilizer> RuleFarmFertilizerSet { get; set; }
    private List<RuleFarmLand> RuleFarmLandSet { get; set; }
    private List<RuleFarmObstacle> RuleFarmObstacleSet { get; set; }
    private List<RuleFarmOutput> RuleFarmOutputSet { get; set; }
    private List<RuleFarmSeed> RuleFarmSeedSet { get; set; }
    private List<RuleObstacleReward> RuleObstacleRewardSet { get; set; }
    private List<RuleMap> RuleMapSet { get; set; }
    private List<RuleMapLevel> RuleMapLevelSet { get; set; }
    private List<RuleMapTask> RuleMapTaskSet { get; set; }

    public void loadRule()
    {
        // The asset's text form is the whole XML document; an empty string skips parsing, leaving
        // rule untouched.
        var fileText = Resources.Load("Rule").ToString();
        if (!string.IsNullOrEmpty(fileText))
        {
            var doc = new System.Xml.XmlDocument();
            // With no resolver, the parser does not fetch external entities or DTDs referenced by
            // the XML.
            doc.XmlResolver = null;
            doc.LoadXml(fileText);
            rule = new Dictionary<string, string>();
            // Only direct children of the root element are scanned; nested tables are not visited.
            var nodes = doc.DocumentElement.ChildNodes;
            foreach (System.Xml.XmlNode node in nodes)
            {
                // The element name is matched case-insensitively, so Table and TABLE are both
                // accepted.
                if (node.Name.ToLower() == "table")
                {
                    // The Name attribute lookup is case-sensitive, and the name becomes the key
                    // InitRule asks for.
                    var tableName = node.Attributes["Name"].Value;
                    // Takes the first child named data, matched case-insensitively; its InnerText
                    // is the table's JSON.
                    var nodeData = GetSingleNode(node, "data");
                    var text = nodeData.InnerText;
                    // When two tables share a name, the first one in document order is kept and
                    // later ones are skipped, so Add never throws on a duplicate key.
                    if (rule.ContainsKey(tableName))
                    {
                        continue;
                    }
                    rule.Add(tableName, text);
                }
            }
        }
        // Runs even when the resource text was empty, so parsing depends on rule having been
        // filled earlier.
        InitRule();
    }

    /// <summary>
    /// Copies everything left in input to output in 2000-byte chunks until Read returns 0; a
    /// 4500-byte input is written as 2000, 2000 and 500 bytes. Neither stream is closed; output is
    /// only flushed.
    /// </summary>
    public void CopyStream(Stream input, Stream output)
    {
        var buffer = new byte[2000];
        int len;
        while ((len = input.Read(buffer, 0, 2000)) > 0)
        {
            output.Write(buffer, 0, len);
        }
        output.Flush();
    }

    /// <summary>
    /// Returns every direct child whose name matches nodeName case-insensitively, in document
    /// order, or an empty list when none match; deeper descendants are not searched.
    /// </summary>
    public List<System.Xml.XmlNode> GetNode(System.Xml.XmlNode node, string nodeName)
    {
        var nodes = node.ChildNodes;
        var list = new List<System.Xml.XmlNode>();
        foreach (System.Xml.XmlNode chnode in nodes)
        {
            if (chnode.Name.ToLower() == nodeName.ToLower())
            {
                list.Add(chnode);
            }
        }
        return list;
    }

    /// <summary>
    /// Same matching as GetNode, but it stops at the first hit and returns null when no direct
    /// child matches.
    /// </summary>
    public System.Xml.XmlNode GetSingleNode(System.Xml.XmlNode node, string nodeName)
    {
        var nodes = node.ChildNodes;
        foreach (System.Xml.XmlNode chnode in nodes)
        {
            if (chnode.Name.ToLower() == nodeName.ToLower())
            {
                return chnode;
            }
        }
        return null;
    }


    /// <summary>
    /// Each table's text must be a JSON array; SimpleJson maps each element onto a T instance by
    /// field name.
    /// </summary>
    public List<T> DeserializeJson<T>(string jsonStr)
    {
        return SimpleJson.SimpleJson.DeserializeObject<List<T>>(jsonStr);
    }

    /// <summary>
    /// Every name read here must be present in rule, or the indexer throws KeyNotFoundException and
    /// the remaining tables stay unparsed. Extra tables in the resource are ignored.
    /// </summary>
    public void InitRule()
    {
        RuleRoleSet = DeserializeJson<RuleRole>(rule["RuleRole"]);
        RuleRoleDressTypeSet = DeserializeJson<RuleRoleDressType>(rule["RuleRoleDressType"]);
        RuleInitDressSet = DeserializeJson<RuleInitDress>(rule["RuleInitDress"]);
        RuleBuildTypeSet = DeserializeJson<RuleBuildType>(rule["RuleBuildType"]);
        RuleBuildBaseSet = DeserializeJson<RuleBuildBase>(rule["RuleBuildBase"]);
        RuleDressBigTypeSet = DeserializeJson<RuleDressBigType>(rule["RuleDressBigType"]);
        RuleDressTypeSet = DeserializeJson<RuleDressType>(rule["RuleDressType"]);
        RuleDressBaseSet = DeserializeJson<RuleDressBase>(rule["RuleDressBase"]);
        RuleSuccessSet = DeserializeJson<RuleSuccess>(rule["RuleSuccess"]);
        RuleSuccessLevelSet = DeserializeJson<RuleSuccessLevel>(rule["RuleSuccessLevel"]);
        RuleSuccessItemSet = DeserializeJson<RuleSuccessItem>(rule["RuleSuccessItem"]);
        RuleShopSubTypeSet = DeserializeJson<RuleShopSubType>(rule["RuleShopSubType"]);
        RuleShopSubDetailSet = DeserializeJson<RuleShopSubDetail>(rule["RuleShopSubDetail"]);
        RuleTaskSet = DeserializeJson<RuleTask>(rule["RuleTask"]);
        RuleTaskLevelSet = DeserializeJson<RuleTaskLevel>(rule["RuleTaskLevel"]);
        RuleTaskRewardSet = DeserializeJson<RuleTaskReward>(rule["RuleTaskReward"]);
        RuleFishBaseSet = DeserializeJson<RuleFishBase>(rule["RuleFishBase"]);
        RuleFishProSet = DeserializeJson<RuleFishPro>(rule["RuleFishPro"]);
        RuleFishSiteSet = DeserializeJson<RuleFishSite>(rule["RuleFishSite"]);
        RuleBaitBaseSet = DeserializeJson<RuleBaitBase>(rule["RuleBaitBase"]);
        RuleEggSet = DeserializeJson<RuleEgg>(rule["RuleEgg"]);
        RuleEggRewardSet = DeserializeJson<RuleEggReward>(rule["RuleEggReward"]);
        RuleMoneySet = DeserializeJson<RuleMoney>(rule["RuleMoney"]);
        RuleMoneyMitemexSet = DeserializeJson<RuleMoneyMitemex>(rule["RuleMoneyMitemex"]);
        RuleGoldSet = DeserializeJson<RuleGold>(rule["RuleGold"]);
        RuleTipSet = DeserializeJson<RuleTips>(rule["RuleTips"]);
        RuleTurntableChestSet = DeserializeJson<RuleTurntableChest>(rule["RuleTurntableChest"]);
        RuleStarGiftSet = DeserializeJson<RuleStarGift>(rule["RuleStarGift"]);
        RuleRoomExtendSet = DeserializeJson<RuleRoomExtend>(rule["RuleRoomExtend"]);
        RuleFarmFertilizerSet = DeserializeJson<RuleFarmFertilizer>(rule["RuleFarmFertilizer"]);
        RuleFarmLandSet = DeserializeJson<RuleFarmLand>(rule["RuleFarmLand"]);
        RuleFarmObstacleSet = DeserializeJson<RuleFarmObstacle>(rule["RuleFarmObstacle"]);
        RuleFarmOutputSet = DeserializeJson<RuleFarmOutput>(rule["RuleFarmOutput"]);
        RuleFarmSeedSet = DeserializeJson<RuleFarmSeed>(rule["RuleFarmSeed"]);
        RuleObstacleRewardSet = DeserializeJson<RuleObstacleReward>(rule["RuleObstacleReward"]);
        RuleMapSet = DeserializeJson<RuleMap>(rule["RuleMap"]);
        RuleMapLevelSet = DeserializeJson<RuleMapLevel>(rule["RuleMapLevel"]);
        RuleMapTaskSet = DeserializeJson<RuleMapTask>(rule["RuleMapTask"]);
    }

    public RuleRole GetRole(int roleId)
    {
        // Returns null for an unknown ID; the init-dress methods below rely on that to return
        // null.
        return RuleRoleSet.FirstOrDefault(c => c.RoleId == roleId);
    }

    /// <summary>
    /// Returns the shared list itself, so any change a caller makes is seen by every other caller;
    /// the other whole-list getters behave the same way.
    /// </summary>
    public List<RuleBuildBase> GetBuilds()
    {
        return RuleBuildBaseSet;
    }

    public List<RuleFarmLand> GetRuleFarmLand()
    {
        return RuleFarmLandSet;
    }

    public RuleBuildBase GetBuild(string buildCode)
    {
        return RuleBuildBaseSet.FirstOrDefault(c => c.BuildCode == buildCode);
    }

    /// <summary>
    /// Gives one representative row per BigType: GroupBy keeps first-appearance order, and each
    /// group's first row is taken. Rows with BigType 1, 1, 2 yield the first BigType 1 row and then
    /// the BigType 2 row. FirstOrDefault never sees an empty group here.
    /// </summary>
    public List<RuleBuildType> GetBuildBigTypes()
    {
        var group = RuleBuildTypeSet.GroupBy(c => c.BigType);
        var list = new List<RuleBuildType>();
        foreach (var item in group)
        {
            list.Add(item.ToList().FirstOrDefault());
        }
        return list;
    }

    public List<RuleBuildType> GetBuildSubTypes(int buildType)
    {
        return RuleBuildTypeSet.Where(c => c.BigType == buildType).ToList();
    }

    public RuleBuildType GetBuildType(int subType)
    {
        return RuleBuildTypeSet.FirstOrDefault(c => c.SubTypeId == subType);
    }

    public List<RuleDressBigType> GetDressBigType()
    {
        return RuleDressBigTypeSet;
    }

    public List<RuleDressType> GetDressSubType(int typeId)
    {
        return RuleDressTypeSet.Where(c => c.DressBigType == typeId).ToList();
    }

    public RuleDressBase GetDressBase(string dressCode)
    {
        return RuleDressBaseSet.FirstOrDefault(c => c.DressCode == dressCode);
    }

    /// <summary>
    /// A row qualifies when its DefaultRole text contains the decimal text of roleID. The result is
    /// null for an unknown role and an empty list when the role exists but no row matches.
    /// </summary>
    public List<RuleInitDress> GetInitAllDress(int roleID)
    {
        var role = GetRole(roleID);
        if (role != null)
        {
            return RuleInitDressSet.Where(c => c.DefaultRole.Contains(roleID.ToString())).ToList();
        }
        return null;
    }

    public List<RuleInitDress> GetInitDress(int type, int roleID)
    {
        var role = GetRole(roleID);
        if (role != null)
        {
            // Sex 0 marks rows usable by either sex; the second filter then keeps rows for any
            // role (RoleId 0) or for this role.
            var list = RuleInitDressSet.Where(c => c.DressId == type && (c.Sex == role.RoleSex || c.Sex == 0)).ToList();
            return list.Where(c => c.RoleId == 0 || c.RoleId == roleID).ToList();
        }
        return null;
    }

    public RuleInitDress GetInitDressOne(int type, int roleID)
    {
        var role = GetRole(roleID);
        if (role != null)
        {
            // Unlike GetInitDress, only rows whose Sex equals the role's sex are considered; Sex 0
            // rows are not accepted here.
            var list = RuleInitDressSet.Where(c => c.DressId == type && c.Sex == role.RoleSex).ToList();
            // Returns the first such row in table order that is role-neutral or belongs to this
            // role.
            return list.FirstOrDefault(c => c.RoleId == 0 || c.RoleId == roleID);
        }
        return null;
    }

    public List<RuleShopSubType> GetShopSubTypes(string type)
    {
        return RuleShopSubTypeSet.Where(c => c.ShopType == type).ToList();
    }

    public List<RuleShopSubDetail> GetShopSubDetails(string type)
    {
        return RuleShopSubDetailSet.Where(c => c.ShopType == type).ToList();
    }

    public List<RuleTask> GetTasks()
    {
        // Only rows with TaskFlag 1 are returned, ascending by TaskTaxis; OrderBy is stable, so
        // equal TaskTaxis values keep table order.
        return RuleTaskSet.Where(c => c.TaskFlag == 1).OrderBy(c => c.TaskTaxis).ToList();
    }

    public RuleTask GetTask(string taskCode)
    {
        return RuleTaskSet.FirstOrDefault(c => c.TaskCode == taskCode);
    }

    public RuleTaskLevel GetTaskLevel(string taskCode, int level)
    {
        return RuleTaskLevelSet.FirstOrDefault(c => c.TaskCode == taskCode && c.TaskLevel == level);
    }

    public List<RuleTaskReward> GetTaskRewards(string taskCode, int level)
    {
        // Rewards are matched on both the task code and the exact reward level, so each level has
        // its own reward rows.
        return RuleTaskRewardSet.Where(c => c.Code == taskCode && c.RewardLevel == level).ToList();
    }

    public List<RuleSuccess> GetSuccesses(int type)
    {
        return RuleSuccessSet.Where(c => c.Type == type).ToList();
    }

    public RuleSuccess GetSuccess(string successCode)
    {
        return RuleSuccessSet.FirstOrDefault(c => c.Code == successCode);
    }

    public List<RuleSuccessItem> GetSuccessItems(string successCode)
    {
        return RuleSuccessItemSet.Where(c => c.Code == successCode).ToList();
    }

    public RuleSuccessLevel GetSuccessLevel(string successCode, int level)
    {
        return RuleSuccessLevelSet.FirstOrDefault(c => c.Code == successCode && c.Level == level);
    }

    public List<RuleFishSite> GetFishSite()
    {
        return RuleFishSiteSet;
    }

    public List<RuleFishPro> GetFishPro(string baitCode)
    {
        return RuleFishProSet.Where(c => c.BaitCode == baitCode).ToList();
    }

    public RuleFishBase GetFishBase(string fishType, int size)
    {
        return RuleFishBaseSet.FirstOrDefault(c => c.FishType == fishType && c.FishSize == size);
    }

    public RuleFishBase GetFishBase(string fishCode)
    {
        return RuleFishBaseSet.FirstOrDefault(c => c.FishCode == fishCode);
    }

    public List<RuleFishSite> GetFishSites()
    {
        return RuleFishSiteSet;
    }

    public List<RuleBaitBase> GetBaits()
    {
        return RuleBaitBaseSet;
    }

    /// <summary>
    /// Reads RotationType straight off the match, so buildCode must exist in the build table.
    /// Unlike GetBuild, this method has no null result.
    /// </summary>
    public int GetRotationType(string buildCode)
    {
        return RuleBuildBaseSet.FirstOrDefault(c => c.BuildCode == buildCode).RotationType;
    }

    public List<RuleEgg> GetEggs(int type)
    {
        // Only eggs with EFlag 1 are returned; GetEgg applies the same flag, so a disabled egg
        // cannot be found by ID.
        return RuleEggSet.Where(c => c.EType == type && c.EFlag == 1).ToList();
    }

    public RuleEgg GetEgg(int Id)
    {
        return RuleEggSet.Where(c => c.EId == Id && c.EFlag == 1).FirstOrDefault();
    }

    public List<RuleEggReward> GetEggReward(string eggCode, int sex)
    {
        // Keeps enabled rewards (RewardFlag 1) whose Sex is 0, meaning either sex, or equals the
        // given sex.
        return RuleEggRewardSet.Where(c => c.Code == eggCode && (c.Sex == 0 || c.Sex == sex) && c.RewardFlag == 1).ToList();
    }

    public int GetEggRewardGood(string eggCode)
    {
        // This lookup matches on RewardCode, not on Code as GetEggReward does, and takes the first
        // enabled row.
        var reward = RuleEggRewardSet.Where(c => c.RewardCode == eggCode && c.RewardFlag == 1).FirstOrDefault();
        // A code with no enabled reward yields 0 rather than null.
        if (reward == null)
            return 0;

        return reward.Good;
    }

    public List<RuleMoney> GetMoneys()
    {
        return RuleMoneySet;
    }

    public RuleMoney GetMoney(int lid)
    {
        return RuleMoneySet.FirstOrDefault(c => c.LogId == lid);
    }

    public List<RuleMoneyMitemex> GetMoneyDishuns()
    {
        return RuleMoneyMitemexSet;
    }

    public RuleMoneyMitemex GetMoneyMitemex(int lid)
    {
        return RuleMoneyMitemexSet.FirstOrDefault(c => c.LogId == lid);
    }

    public List<RuleGold> GetGolds()
    {
        return RuleGoldSet;
    }

    public RuleTips GetTips()
    {
        // Picks a random index with CommonFunc.RandRange from 0 to Count − 1 and returns that tip.
        var index = CommonFunc.RandRange(0, RuleTipSet.Count - 1);
        return RuleTipSet[index];
    }

    public List<RuleTurntableChest> GetTurntableChest()
    {
        // Rows with ItemType 0 are excluded from the list.
        return RuleTurntableChestSet.Where(c => c.ItemType != 0).ToList();
    }

    public int GetTurntableChestGood(string code)
    {
        var reward = RuleTurntableChestSet.Where(c => c.Code == code).FirstOrDefault();
        // An unknown code yields 0 instead of null.
        if (reward == null)
            return 0;

        return reward.Good;
    }

    public RuleRoomExtend GetRoomExtend(int num)
    {
        // num is matched against AreaId; null when no area has that ID.
        return RuleRoomExtendSet.FirstOrDefault(c => c.AreaId == num);
    }

    public List<RuleStarGift> GetStarGifts(int starNum)
    {
        // Returns every gift row whose StarNum equals starNum, or an empty list when none does.
        return RuleStarGiftSet.Where(c => c.StarNum == starNum).ToList();
    }

    public List<RuleFarmObstacle> GetFarmObstacle()
    {
        return RuleFarmObstacleSet;
    }

    public List<RuleObstacleReward> GetFarmObstacleReward()
    {
        return RuleObstacleRewardSet;
    }

    public RuleFarmSeed GetFarmSeed(string code)
    {
        return RuleFarmSeedSet.FirstOrDefault(c => c.Code == code);
    }

    public List<RuleFarmSeed> GetFarmSeeds()
    {
        return RuleFarmSeedSet;
    }

    public RuleFarmOutput GetFarmOutput(string oCode)
    {
        return RuleFarmOutputSet.FirstOrDefault(c => c.OCode == oCode);
    }

    public RuleMap GetRuleMapSet(string mCode)
    {
        return RuleMapSet.FirstOrDefault(c => c.MCode == mCode);
    }

    public RuleMapTask GetRuleMapTask(string mCode)
    {
        return RuleMapTaskSet.FirstOrDefault(c => c.MCode == mCode);
    }

    public List<RuleFarmFertilizer> GetFarmFertilizer()
    {
        return RuleFarmFertilizerSet;
    }

    /// <summary>
    /// Either creates the instance or reuses it, then loads the tables if rule is still null. If
    /// the resource was empty, later calls try loading again.
    /// </summary>
    public static RuleData GetInstance()
    {
        if (instance == null)
        {
            instance = new RuleData();
        }
        if (instance.rule == null)
        {
            instance.loadRule();
        }
        return instance;
    }


}
