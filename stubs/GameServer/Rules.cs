// Stand-in for the game's server: the rule tables it shares with the client, read from Rule.xml
// (<rule><table Name="X"><data>JSON array</data></table>...</rule>). A missing table is empty.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Rules
    {
        private readonly Dictionary<string, JArray> tables = new Dictionary<string, JArray>();

        public static Rules Load(string path)
        {
            var rules = new Rules();
            if (path == null || !File.Exists(path))
            {
                return rules;
            }
            foreach (XElement table in XDocument.Load(path).Root.Elements("table"))
            {
                string name = (string)table.Attribute("Name");
                string data = (string)table.Element("data");
                if (name != null && !rules.tables.ContainsKey(name) && !string.IsNullOrWhiteSpace(data))
                {
                    rules.tables.Add(name, JArray.Parse(data));
                }
            }
            return rules;
        }

        public List<JToken> Table(string name)
        {
            return tables.TryGetValue(name, out JArray rows) ? rows.ToList() : new List<JToken>();
        }

        /// <summary>The first row of a table whose column equals the value, or null.</summary>
        public JToken Row(string table, string column, object value)
        {
            return Table(table).FirstOrDefault(r => r.S(column) == value.ToString());
        }

        public JToken Build(string code) => Row("RuleBuildBase", "BuildCode", code);

        public JToken DressBase(string code) => Row("RuleDressBase", "DressCode", code);

        public JToken Seed(string code) => Row("RuleFarmSeed", "Code", code);

        public JToken Output(string code) => Row("RuleFarmOutput", "OCode", code);

        /// <summary>
        /// The shop detail TypeCode an item is listed under: the RuleShopSubDetail of that shop
        /// ("1" clothes, "2" furniture, "3" face) whose TypeName is the item type's name; "" if none. The clothes and
        /// face shops show a tab's first detail only (src/DressShopView.cs LoadShopType): there, that first one.
        /// </summary>
        public string ShopTypeCode(string shop, string typeName)
        {
            var subTypes = Table("RuleShopSubType").Where(t => t.S("ShopType") == shop).Select(t => t.S("ShopSubType")).ToList();
            JToken detail = Table("RuleShopSubDetail").FirstOrDefault(d => subTypes.Contains(d.S("ShopType")) && d.S("TypeName") == typeName);
            return detail == null || string.IsNullOrEmpty(typeName) ? "" : (shop == "2" ? detail : Row("RuleShopSubDetail", "ShopType", detail.S("ShopType"))).S("TypeCode");
        }

        /// <summary>A row picked at random, each weighted by its RewardPro (all alike when none is set).</summary>
        public static JToken Pick(List<JToken> rows, System.Random random)
        {
            if (rows.Count == 0)
            {
                return null;
            }
            int total = rows.Sum(r => System.Math.Max(0, r.I("RewardPro")));
            if (total == 0)
            {
                return rows[random.Next(rows.Count)];
            }
            int roll = random.Next(total);
            foreach (JToken row in rows)
            {
                roll -= System.Math.Max(0, row.I("RewardPro"));
                if (roll < 0)
                {
                    return row;
                }
            }
            return rows[rows.Count - 1];
        }

        /// <summary>A reward row (RewardCode, RewardNum, ItemType) as the client's RewardInfo.</summary>
        public static RewardInfo Reward(JToken row)
        {
            return new RewardInfo { ItemCode = row.S("RewardCode"), ItemCount = row.I("RewardNum"), ItemType = row.I("ItemType") };
        }
    }

    public static class RowExtensions
    {
        public static string S(this JToken row, string column)
        {
            JToken v = row[column];
            return v == null || v.Type == JTokenType.Null ? "" : (string)v;
        }

        public static int I(this JToken row, string column)
        {
            JToken v = row[column];
            return v == null || v.Type == JTokenType.Null || v.ToString() == "" ? 0 : (int)v;
        }
    }
}
