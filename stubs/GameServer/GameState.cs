// Stand-in for the game's server: everything it holds, in memory, and the plain rules the
// handlers share (a new player's start, prices, charges, rewards, how a player is shown).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class GameState
    {
        public Rules Rules;
        /// <summary>The version reply; the engine stand-in's Application.version is "1.0".</summary>
        public PlatformInfo Platform = new PlatformInfo();
        public List<PlayerData> Players = new List<PlayerData>();
        /// <summary>Accounts of the channel login site: user name → MD5 of the password (lower-case hex).</summary>
        public Dictionary<string, string> Accounts = new Dictionary<string, string>();
        /// <summary>Activation codes (any case) and what each pays; a code pays once, then it is in UsedCodes.</summary>
        public Dictionary<string, List<RewardInfo>> ActivationCodes = new Dictionary<string, List<RewardInfo>>(StringComparer.OrdinalIgnoreCase)
        {
            { "WELCOME", new List<RewardInfo> { new RewardInfo { ItemCode = "Gold", ItemCount = 500 } } },
            { "DIAMOND50", new List<RewardInfo> { new RewardInfo { ItemCode = "Money", ItemCount = 50 } } },
            { "GIFT2015", new List<RewardInfo> { new RewardInfo { ItemCode = "Gold", ItemCount = 1000 }, new RewardInfo { ItemCode = "Money", ItemCount = 20 } } },
        };
        public HashSet<string> UsedCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public List<Follow> Follows = new List<Follow>();
        public List<DiaryInfo> Diaries = new List<DiaryInfo>();
        public List<RoomEvent> Events = new List<RoomEvent>();
        public List<FishScene> FishScenes = new List<FishScene>();
        public Dictionary<int, byte[]> Images = new Dictionary<int, byte[]>();
        public int StartGold = 1000;
        public int StartMoney = 100;
        /// <summary>First day of the festival sign-in calendar (7 days): three days before the server starts, as a player
        /// who signs in mid-festival finds it (three make-up days, today, three days to come).</summary>
        public DateTime FestivalStart = DateTime.UtcNow.Date.AddDays(-3);
        public Func<DateTime> Clock = () => DateTime.UtcNow;
        public Random Random = new Random();
        private int nextId = 1;
        private int nextPlayerId = 10001;

        public DateTime Now => Clock();

        public int NextId() => nextId++;

        public PlayerData Find(int playerId) => Players.FirstOrDefault(p => p.Player.PlayerId == playerId);

        public PlayerData FindByCode(string playerCode) => Players.FirstOrDefault(p => p.Player.PlayerCode == playerCode);

        /// <summary>
        /// A new player: the start money, the chosen dresses worn, and what only the server
        /// knows the game needs from its start: a wall and a floor placed in the house (the first
        /// RuleBuildBase rows of BuildType 4001 and 4002), one stored farm land plot (6001) and one
        /// stored plant (3002, TeachManager.MainEnter places it).
        /// </summary>
        public PlayerData Register(string code, string nick, int roleId, string birthday, string fs, IEnumerable<string> dressCodes, string come = "")
        {
            JToken role = Rules.Row("RuleRole", "RoleId", roleId);
            var data = new PlayerData();
            data.Player = new Player
            {
                PlayerId = nextPlayerId++,
                PlayerCode = code,
                PlayerName = nick,
                NickName = nick,
                PlayerRole = (byte)roleId,
                PlayerSex = (byte)(role == null ? 0 : role.I("RoleSex")),
                Birthday = birthday ?? "",
                PlayerFs = string.IsNullOrEmpty(fs) ? "FS001" : fs,
                PlayerGold = StartGold,
                PlayerMoney = StartMoney,
                PlayerLevel = 1,
                Come = come ?? "",
            };
            data.LastSeen = Now;
            Players.Add(data);
            foreach (string dressCode in dressCodes)
            {
                AddDress(data, dressCode).DressFlag = 1;
            }
            foreach (int type in new[] { 4001, 4002 })
            {
                JToken row = Rules.Table("RuleBuildBase").FirstOrDefault(b => b.I("BuildType") == type);
                if (row != null)
                {
                    AddBuild(data, row.S("BuildCode")).BuildFlag = 1;
                }
            }
            // Stored: a farm land plot (6001) and the potted plant (3002) the house tutorial has the player place.
            foreach (int type in new[] { 6001, 3002 })
            {
                JToken row = Rules.Table("RuleBuildBase").FirstOrDefault(b => b.I("BuildType") == type);
                if (row != null)
                {
                    AddBuild(data, row.S("BuildCode"));
                }
            }
            return data;
        }

        /// <summary>
        /// A stored build (BuildFlag 0) with a fresh BuildId, unturned (RotationType 0; RuleBuildBase.RotationType is how
        /// it may turn), and its type from RuleBuildBase. The builds that stand on the floor (furniture, electric,
        /// decoration: BuildType below 4000) block it (IsObstacles 1): the figures walk round them and walk up to them. So
        /// does farm land (6001): a placed plot takes its cells (PlayerOption.CreateStuff) and the next plot goes elsewhere.
        /// </summary>
        public Build AddBuild(PlayerData data, string code)
        {
            JToken row = Rules.Build(code);
            var build = new Build
            {
                BuildId = NextId(),
                BuildCode = code,
                BuildType = row == null ? 0 : row.I("BuildType"),
                IsObstacles = row != null && (row.I("BuildType") < 4000 || row.I("BuildType") == 6001) ? 1 : 0,
                McCode = row == null ? "" : row.S("McCode"),
            };
            data.Builds.Add(build);
            return build;
        }

        /// <summary>A dress (not worn) with a fresh EquipId and its type from RuleDressBase.</summary>
        public Dress AddDress(PlayerData data, string code)
        {
            JToken row = Rules.DressBase(code);
            var dress = new Dress { EquipId = NextId(), DressCode = code, DressType = row == null ? "" : row.S("DressType") };
            data.Dresses.Add(dress);
            return dress;
        }

        /// <summary>
        /// Takes a price in the currency the rule tables name ("1"/"Gold", "2"/"Money" = diamonds,
        /// "3"/"Beike" = shells; anything else is gold). False, and nothing taken, when short.
        /// </summary>
        public bool Charge(PlayerData data, string needType, int count)
        {
            Player p = data.Player;
            switch (needType)
            {
                case "2":
                case "Money":
                    if (p.PlayerMoney < count) return false;
                    p.PlayerMoney -= count;
                    return true;
                case "3":
                case "Beike":
                    if (p.Beike < count) return false;
                    p.Beike -= count;
                    return true;
                default:
                    if (p.PlayerGold < count) return false;
                    p.PlayerGold -= count;
                    return true;
            }
        }

        public static string Short(string needType)
        {
            return needType == "2" || needType == "Money" ? "钻石不足" : needType == "3" || needType == "Beike" ? "贝壳不足" : "金币不足";
        }

        /// <summary>
        /// Pays rewards as the client reads them: ItemType 1 adds builds, 2 dresses, anything else
        /// is currency by ItemCode ("Gold", "Money", "Beike").
        /// </summary>
        public void Give(PlayerData data, IEnumerable<RewardInfo> rewards)
        {
            foreach (RewardInfo r in rewards)
            {
                if (r.ItemType == 1)
                {
                    for (int i = 0; i < Math.Max(1, r.ItemCount); i++) AddBuild(data, r.ItemCode);
                }
                else if (r.ItemType == 2)
                {
                    for (int i = 0; i < Math.Max(1, r.ItemCount); i++) AddDress(data, r.ItemCode);
                }
                else if (r.ItemCode == "Gold")
                {
                    data.Player.PlayerGold += r.ItemCount;
                }
                else if (r.ItemCode == "Money")
                {
                    data.Player.PlayerMoney += r.ItemCount;
                }
                else if (r.ItemCode == "Beike")
                {
                    data.Player.Beike += r.ItemCount;
                }
            }
        }

        public List<Dress> Worn(PlayerData data) => data.Dresses.Where(d => d.DressFlag == 1).ToList();

        public bool IsFollowing(int from, int to) => Follows.Any(f => f.From == from && f.To == to);

        /// <summary>
        /// A copy of a player as the viewer sees it: follow counts, diary count, magic value (the
        /// sum of the owned dresses' MagicValue in RuleDressBase), and whether the viewer follows.
        /// </summary>
        public Player View(PlayerData data, PlayerData viewer)
        {
            Player p = JsonConvert.DeserializeObject<Player>(JsonConvert.SerializeObject(data.Player));
            int id = p.PlayerId;
            var following = Follows.Where(f => f.From == id).Select(f => f.To).ToList();
            var followers = Follows.Where(f => f.To == id).Select(f => f.From).ToList();
            p.FriendCount = following.Count;
            p.AttentionCount = followers.Count;
            p.BothAttentionCount = following.Intersect(followers).Count();
            p.DiaryCount = Diaries.Count(d => d.PlayerId == id);
            p.MagicValue = data.Dresses.Sum(d => Rules.DressBase(d.DressCode)?.I("MagicValue") ?? 0) + data.Player.MagicValue;
            if (viewer != null)
            {
                p.IsAttention = IsFollowing(viewer.Player.PlayerId, id) ? 1 : 0;
                p.BothAttention = p.IsAttention == 1 && IsFollowing(id, viewer.Player.PlayerId) ? 1 : 0;
                p.IsNew = Follows.Any(f => f.From == id && f.To == viewer.Player.PlayerId && !f.Seen) ? 1 : 0;
            }
            return p;
        }

        /// <summary>A player with the builds given and the dresses: all of them for the owner, the worn ones for others.</summary>
        public PlayerInfo Info(PlayerData data, PlayerData viewer, IEnumerable<Build> builds)
        {
            return new PlayerInfo
            {
                Player = View(data, viewer),
                BuildList = builds.ToList(),
                DresseList = viewer == data ? data.Dresses.ToList() : Worn(data),
            };
        }

        /// <summary>The owner's builds for the house: stored ones and those placed in the house (not the farm's).</summary>
        public List<Build> HouseBuilds(PlayerData data) => data.Builds.Where(b => b.BuildFlag != 2).ToList();

        /// <summary>
        /// The shop list (1 furniture, 2 clothes, 5 face), built from the rule tables: every
        /// RuleBuildBase row, or every RuleDressBase row for the player's sex, filed under the
        /// RuleShopSubDetail TypeCode whose TypeName is its type's name (RuleBuildType.SubName,
        /// RuleDressType.TypeName) in shop "2", "1" or "3" (a dress: its tab's first one, Rules.ShopTypeCode).
        /// Price: twice the sell price, or 100 gold when that is 0; always gold.
        /// </summary>
        public List<ShopInfo> Shop(int kind, PlayerData data)
        {
            var list = new List<ShopInfo>();
            if (kind == 1)
            {
                foreach (JToken row in Rules.Table("RuleBuildBase"))
                {
                    JToken type = Rules.Row("RuleBuildType", "SubTypeId", row.I("BuildType"));
                    list.Add(Item(row.S("BuildCode"), type == null ? "" : Rules.ShopTypeCode("2", type.S("SubName")), row.I("SellPrice"), list.Count));
                }
                return list;
            }
            int sex = data == null ? 0 : data.Player.PlayerSex;
            foreach (JToken row in Rules.Table("RuleDressBase").Where(r => r.I("Sex") == 0 || sex == 0 || r.I("Sex") == sex))
            {
                JToken type = Rules.Row("RuleDressType", "TypeCode", row.S("DressType"));
                string typeCode = type == null ? "" : Rules.ShopTypeCode(kind == 5 ? "3" : "1", type.S("TypeName"));
                if (typeCode != "")
                {
                    list.Add(Item(row.S("DressCode"), typeCode, row.I("DressSellPrice"), list.Count));
                }
            }
            return list;
        }

        private static ShopInfo Item(string code, string typeCode, int sellPrice, int taxis)
        {
            int price = sellPrice > 0 ? sellPrice * 2 : 100;
            return new ShopInfo { ItemCode = code, TypeCode = typeCode, ShopTaxis = taxis, BuySprice = price, SpeciaPrice = price, BuyType = 1 };
        }

        /// <summary>
        /// Buys items of a shop list by code: refuses unknown codes and a short purse, else
        /// charges the total and returns the gold and diamonds spent.
        /// </summary>
        public string Buy(PlayerData data, List<string> codes, List<ShopInfo> shop, out int gold, out int money)
        {
            gold = money = 0;
            foreach (string code in codes)
            {
                ShopInfo item = shop.FirstOrDefault(s => s.ItemCode == code);
                if (item == null)
                {
                    return "商品不存在";
                }
                int price = item.IsSpecial == 1 ? item.SpeciaPrice : item.BuySprice;
                if (item.BuyType == 1) gold += price; else money += price;
            }
            if (codes.Count == 0)
            {
                return "请选择商品";
            }
            if (data.Player.PlayerGold < gold)
            {
                return "金币不足";
            }
            if (data.Player.PlayerMoney < money)
            {
                return "钻石不足";
            }
            data.Player.PlayerGold -= gold;
            data.Player.PlayerMoney -= money;
            return null;
        }

        /// <summary>A bought dress is worn; the worn one of its DressType goes back to the wardrobe.</summary>
        public Dress Wear(PlayerData data, Dress dress)
        {
            foreach (Dress d in data.Dresses.Where(d => d.DressFlag == 1 && d.DressType == dress.DressType && d.DressType != ""))
            {
                d.DressFlag = 0;
            }
            dress.DressFlag = 1;
            return dress;
        }

        /// <summary>The player's count of successful requests of "action_method" (lower-case action).</summary>
        public int Count(PlayerData data, string key) => data.Counts.TryGetValue(key.ToLowerInvariant(), out int n) ? n : 0;

        public string Time(DateTime t) => t.ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary>A player and what the server keeps about them.</summary>
    public class PlayerData
    {
        public Player Player = new Player();
        public List<Dress> Dresses = new List<Dress>();
        public List<Build> Builds = new List<Build>();
        public bool LeadDone;
        public DateTime LastSeen;
        /// <summary>The caller's previous request, "action_method" (lower-case action).</summary>
        public string LastRequest = "";
        /// <summary>The diary the last diaryHandler m10 gave.</summary>
        public int DiaryCursor;
        /// <summary>Successful requests by "action_method" (lower-case action), e.g. "fishhandler_4".</summary>
        public Dictionary<string, int> Counts = new Dictionary<string, int>();
        /// <summary>Friend PlayerId → the day help was last sent to them.</summary>
        public Dictionary<int, DateTime> HelpedOn = new Dictionary<int, DateTime>();
        public List<string> ClearedObstacles = new List<string>();
        public List<Seed> Seeds = new List<Seed>();
        public Dictionary<string, int> Barn = new Dictionary<string, int>();
        public List<MessageInfo> FarmLog = new List<MessageInfo>();
        public int Stamina = 50;
        public DateTime StaminaDay;
        public int FishSkill;
        public Dictionary<string, int> Fishes = new Dictionary<string, int>();
        public List<string> SiteCodes = new List<string>();
        public Dictionary<string, int> TaskLevels = new Dictionary<string, int>();
        public List<int> StarChests = new List<int>();
        public Dictionary<string, int> SuccessLevels = new Dictionary<string, int>();
        public Dictionary<string, MapState> Maps = new Dictionary<string, MapState>();
        public bool GoldenEgg;
        public List<int> SignedDays = new List<int>();
        public int MakeUps;
        /// <summary>Diamonds topped up (the festival's top-up tiers count these).</summary>
        public int ToppedUp;
        public List<int> TiersClaimed = new List<int>();
        public DateTime SpinDay;
        public int Spins;
        public Dictionary<string, int> EggDraws = new Dictionary<string, int>();
        public Dictionary<int, int> GoldPacks = new Dictionary<int, int>();
    }

    public class Follow
    {
        public int From;
        public int To;
        /// <summary>Whether the followed player has seen it in their list (IsNew / NewAttentionCount).</summary>
        public bool Seen;
    }

    public class RoomEvent : EventModel
    {
        [JsonIgnore] public DateTime Day;
    }

    public class Seed
    {
        public int SId;
        public int OwnerId;
        public string SeedCode;
        public int LandId;
        public bool Growing;
        public DateTime StartedAt;
        public DateTime LastWatered;
        /// <summary>Seconds taken off the grow time by water, fertilizer and finishing.</summary>
        public int Bonus;
    }

    public class FishScene
    {
        public string Code;
        public List<Fisher> Fishers = new List<Fisher>();
        public List<MsgInfo> Messages = new List<MsgInfo>();
    }

    public class Fisher
    {
        public PlayerData Data;
        public string BaitCode = "";
        public string SiteCode = "";
        public int SiteNum;
        public bool Casting;
        public DateTime LastAction;
    }

    public class MapState
    {
        public int Prestige;
        public int TaskStatu;
        public DateTime TaskEnds;
        public List<Order> Orders = new List<Order>();
        public List<int> GiftsClaimed = new List<int>();
    }

    public class Order
    {
        public int Id;
        public DateTime WaitUntil;
        public List<MapOrderItemInfo> Items = new List<MapOrderItemInfo>();
    }
}
