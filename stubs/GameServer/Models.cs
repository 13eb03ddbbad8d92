// Stand-in for the game's server: the shapes it sends and reads. Member names are those of the
// client's classes (src/Player.cs, src/Build.cs, ...), since the client matches JSON keys to them.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>One reply: ResultModel's members plus Body and LinkBody.</summary>
    public class Reply
    {
        public int Code;
        public bool Success;
        public int InfoCode;
        public string Message;
        public object Body;
        public object LinkBody;
    }

    public class Player
    {
        public int PlayerId;
        public string PlayerCode = "";
        public string PlayerName = "";
        public byte PlayerRole;
        public string NickName = "";
        public string Birthday = "";
        public byte PlayerSex;
        public int PlayerGold;
        public int PlayerMoney;
        public int RoomGrade;
        public int PlayerPopular;
        public string BigFace = "";
        public string SmallFace = "";
        public string Come = "";
        public int TotalHelp;
        public int Help;
        public string Motto = "";
        public int FriendCount;
        public int AttentionCount;
        public int BothAttentionCount;
        public int DiaryCount;
        public int IsAttention;
        public int BothAttention;
        public string PlayerFs = "";
        public int SuccessPoint;
        public int IsNew;
        public int MagicValue;
        public int Beike;
        public string RoomArea = "";
        public int PlayerLevel;
    }

    public class PlayerInfo
    {
        public bool SendHelp;
        public Player Player;
        public List<Build> BuildList = new List<Build>();
        public List<Dress> DresseList = new List<Dress>();
        public int MusicBack = 1;
        public int MusicEffect = 1;
    }

    public class Build
    {
        public int BuildId;
        public string BuildCode = "";
        public int StartX;
        public int StartY;
        public int RotationType;
        public int BuildFlag;
        public int BuildType;
        public int Wall;
        public int AttachmentBuildId;
        public int IsObstacles;
        public int EnableCover;
        public int EnableCoverEd;
        public string McCode = "";
    }

    public class Dress
    {
        public int EquipId;
        public string DressCode = "";
        public string DressType = "";
        public int DressNum = 1;
        public int DressFlag;
    }

    public class ShopInfo
    {
        public string TypeCode = "";
        public string ItemCode = "";
        public int IsSpecial;
        public int IsHot;
        public int ShopTaxis;
        public int BuySprice;
        public int SpeciaPrice;
        public int BuyType = 1;
    }

    public class RewardInfo
    {
        public string ItemCode = "";
        public int ItemCount;
        public int ItemType;
    }

    public class PlatformInfo
    {
        public string PCode = "";
        public int IsUpdate;
        public int VersionNum = 1;
        public string VersionCode = "1.0";
        public string ActivitySite = "";
    }

    public class FriendInfo
    {
        public int BothCount;
        public int NewBothCount;
        public int FriendCount;
        public int AttentionCount;
        public int NewAttentionCount;
        public int TotalCount;
        public List<Player> Players = new List<Player>();
    }

    public class CommentInfo
    {
        public int CommentId;
        public int DiaryId;
        [JsonIgnore] public int PlayerId;
        public string NickName = "";
        public string DNickName = "";
        public string Content = "";
    }

    public class ZanInfo
    {
        public int PlayerId;
        public string PlayerFace = "";
        public string NickName = "";
    }

    public class DiaryInfo
    {
        public int DiaryId;
        public int PlayerId;
        public string NickName = "";
        public string PlayerFace = "";
        public string Content = "";
        public string ImageUrl = "";
        public string CreateTime = "";
        public int CommentNum;
        public int ZanNum;
        public List<CommentInfo> CommentInfos = new List<CommentInfo>();
        public List<ZanInfo> ZanInfos = new List<ZanInfo>();
    }

    public class EventModel
    {
        public int EventId;
        public string EventCode = "";
        public int RoomId;
        public int EventType = 1;
        public int IsComplete;
    }

    public class Success
    {
        public int SId;
        public string SCode = "";
        public int SLevel;
        public int IsComplate;
        public int EnableReward;
        public int CompleteNum;
        public List<SuccessItem> Items = new List<SuccessItem>();
    }

    public class SuccessItem
    {
        public string ItemCode = "";
        public int IsGet;
    }

    public class SuccessReward
    {
        public int SLevel;
        public int SuccessPoint;
        public List<RewardInfo> RewardInfos = new List<RewardInfo>();
        public int Flag;
    }

    public class SdSignDay
    {
        public int Day;
        public int Statu;
        public RewardInfo RewardInfo;
    }

    public class SdSignInfo
    {
        public List<SdSignDay> SdSignDays = new List<SdSignDay>();
        public int AddCount;
    }

    public class YdPayInfo
    {
        public int Money;
        public int Statu;
        public List<RewardInfo> RewardInfos = new List<RewardInfo>();
    }

    public class YdInfo
    {
        public int TotalMoney;
        public List<YdPayInfo> YdPayInfos = new List<YdPayInfo>();
    }

    public class FarmInfo
    {
        public List<string> ObstacleCodes = new List<string>();
        public List<Build> Builds = new List<Build>();
        public List<SeedInfo> SeedInfos = new List<SeedInfo>();
        public Player Player;
    }

    public class SeedInfo
    {
        public int SId;
        public string SeedCode = "";
        public int LandId;
        public int Growing;
        public int Remain;
        public int RemainWater;
    }

    public class PlantsOutPut
    {
        public int fId;
        public int playerId;
        public string oCode = "";
        public int oCount;
    }

    public class MessageInfo
    {
        public int MessageType;
        public string CreateTime = "";
        public string Name = "";
    }

    public class FishInfo
    {
        public Player Player;
        public List<Dress> DresseList = new List<Dress>();
        public string BaitCode = "";
        public string SiteCode = "";
        public int SiteNum;
        public int PlayerAction;
        public int FishSkill;
        public List<PlayerFish> PlayerFishs = new List<PlayerFish>();
        public List<string> SiteCodes = new List<string>();
    }

    public class PlayerFish
    {
        public string FishCode = "";
        public int fishNum;
    }

    public class FishReport
    {
        public int ReportType;
        public string FishCode = "";
        public int FishSkill;
        public int BeiKe;
        public int AddBeiKe;
        public List<RewardInfo> RewardInfos = new List<RewardInfo>();
    }

    public class FishSyncInfo
    {
        public List<FishPlayerInfo> Players = new List<FishPlayerInfo>();
        public List<MsgInfo> MsgInfos = new List<MsgInfo>();
        public int LastMsgId;
    }

    public class FishPlayerInfo
    {
        public int PlayerId;
        public int SiteNum;
    }

    public class MsgInfo
    {
        public int PlayerId;
        public int MsgId;
        public string Msg = "";
    }

    public class PlayerMapInfo
    {
        public string MapCode = "";
        public int Level;
    }

    public class MapDetailInfo
    {
        public string MapCode = "";
        public int Level;
        public int TaskStatu;
        public int TaskRemain;
        public List<MapOrderInfo> MapOrderInfos = new List<MapOrderInfo>();
    }

    public class MapOrderInfo
    {
        public int Id;
        public int Statu;
        public int RefreshRemain;
        public List<MapOrderItemInfo> MapOrderItemInfos = new List<MapOrderItemInfo>();
    }

    public class MapOrderItemInfo
    {
        public string ItemCode = "";
        public int ItemCount;
        public int HaveItemCount;
    }

    public class MapOrderReceiveInfo
    {
        public int PlayerGold;
        public int PlayerMoney;
        public int CurrentLevel;
        public int Prestige;
    }

    public class MapGiftInfo
    {
        public int Level;
        public int Statu;
        public RewardInfo RewardInfo;
        public int NeedPrestige;
    }

    /// <summary>What the client sends inside a parameter (JSON).</summary>
    public class BuildInfo
    {
        public int BuildId;
        public int X;
        public int Y;
        public int RotationType;
        public int Type;
        public int Wall;
        public int AttachmentBuildId;
    }

    public class DressRecoverInfo
    {
        public int EquipId;
        public int Num;
        public string DressCode = "";
    }

    public class DressWearInfo
    {
        public int EquipId;
        public int Type;
    }

    public class ServerInfo
    {
        public string ServerNo = "1";
        public string ServerName = "";
        public string ServerAddr = "";
        public string ServerPort = "";
        public int Status = 1;
    }

    public class ServerModel
    {
        public string Version = "";
        public List<ServerInfo> Servers = new List<ServerInfo>();
        public ServerInfo BanshuServer;
    }
}
