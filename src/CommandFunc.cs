/*
 * Static helpers used across the game: they map item codes and animation keys to names, hash text
 * with MD5, pick a zodiac label from a month and day, trim text by display width, and build
 * batches of distinct random base-36 codes. GetRandString is the only place where these methods
 * work together. It splits the number space into equal buckets and draws one value per bucket.
 * GetChart turns each value into a fixed-length string, and SortByRandom then reorders the list.
 * No method keeps state between calls; each uses only its arguments and the rule data it looks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class CommandFunc
{
    /// <summary>
    /// Digit alphabet for base 36. Index 0 to 9 gives the digits and 10 to 35 the letters, so
    /// GetChart can map value % 36 straight to a character.
    /// </summary>
    private const string CHAR = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"; // 用来生成随机码的

    private static Dictionary<string, int> jk;
    private static Dictionary<string, int> jl;

	public CommandFunc()
	{
	}

    /// <summary>
    /// 根据材质名称查找材质定义
    /// </summary>
    /// <param name="name">材质名称</param>
    /// <returns>材质</returns>
    public static Dictionary<string, UnityEngine.Object> SelectTextureName(string name)
    {
        return null;
    }

    /// <summary>
    /// 由code 获得物品名称
    /// </summary>
    /// <param name="code">物品Code</param>
    /// <param name="itemType">物品类型</param>
    /// <returns>物品名称</returns>
    public static string GetItemName(string code, int itemType)
    {
        // Stays empty when the type is unknown or the lookup finds nothing, so callers get an
        // empty name, never null.
        string itemName = string.Empty;

        // itemType 1 reads the build table and itemType 2 the dress table. The literal Gold and
        // Money codes are checked only when itemType is neither, so code "Gold" with type 1 does a
        // build lookup and never returns the fixed label.
        if (itemType == 1)
        {
            RuleBuildBase build = RuleData.GetInstance().GetBuild(code);
            if (build != null)
            {
                itemName = build.BuildName;
            }
        }
        else if (itemType == 2)
        {
            RuleDressBase dress = RuleData.GetInstance().GetDressBase(code);
            if (dress != null)
            {
                itemName = dress.DressName;
            }
        }
        else if (code == "Gold")
        {
            itemName = "金币";
        }
        else if (code == "Money")
        {
            itemName = "钻石";
        }

        return itemName;
    }

    /// <summary>
    /// 获取桌宠人物动画
    /// </summary>
    /// <param name="mcName"></param>
    /// <returns></returns>
    public static string GetPlayerMc(string mcName)
    {
        // Fallback key for any name not listed, null included, because a switch on a null string
        // matches no case.
        string tempmcName = "daiji1";

        switch (mcName)
        {
            case "MC_1":    //坐下
                tempmcName = "zuoxia";
                break;
            case "MC_2":    //睡觉
                tempmcName = "shuijiao";
                break;
            case "MC_3":    //洗澡
                tempmcName = "xizao";
                break;
            case "MC_4":    //听音乐
                tempmcName = "tingyinyue";
                break;
            case "MC_5":    //吃饭
                tempmcName = "chifan";
                break;
            case "MC_6":    //打扫
                tempmcName = "dasao";
                break;
            case "MC_7":    //喝水
                tempmcName = "jiaoshui";
                break;
            // Only this case returns an empty string instead of an animation key, which lets
            // callers tell it apart from the fallback.
            case "MC_8":     //离开某个家具
                tempmcName = string.Empty;
                break;
        }
        return tempmcName;
    }

    /// <summary>
    /// 获取冒泡动画
    /// </summary>
    /// <param name="mcName"></param>
    /// <returns></returns>
    public static string GetPaoPao(string mcName)
    {
        // Fallback for names that don't match. The keys match GetPlayerMc for MC_1 to MC_5 but
        // differ from MC_6 on, and with no MC_8 case here, MC_8 gets this default.
        string tempmcName = "jinbi";

        switch (mcName)
        {
            case "MC_1":    
                tempmcName = "zuoxia";
                break;
            case "MC_2":    //棉花糖
                tempmcName = "shuijiao";
                break;
            case "MC_3":    //沐浴露
                tempmcName = "xizao";
                break;
            case "MC_4":    //华夫饼
                tempmcName = "tingyinyue";
                break;
            case "MC_5":    //爆米花
                tempmcName = "chifan";
                break;
            case "MC_6":    //洗衣粉
                tempmcName = "saochu";
                break;
            case "MC_7":    //橄榄油
                tempmcName = "shuidi";
                break;
        }
        return tempmcName;
    }

    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetMD5(string str)
    {
        MD5 md5 = MD5.Create();

        // Encoding.ASCII turns every non-ASCII character into '?', so two strings that differ only
        // in such characters give the same hash. A null str throws before hashing.
        byte[] bInput = System.Text.Encoding.ASCII.GetBytes(str);

        byte[] bOutput = md5.ComputeHash(bInput);

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < bOutput.Length; i++)
        {
            // X2 writes each byte as two uppercase hex digits, so the 16-byte digest becomes a
            // 32-character string.
            sb.Append(bOutput[i].ToString("X2"));
        }

        return sb.ToString();
    }

    /// <summary>
    /// 获取星座
    /// </summary>
    /// <param name="y">月</param>
    /// <param name="r">日</param>
    /// <returns>星座</returns>
    public static string GetXingZuo(int y, int r)
    {
        // Stays empty when the month is outside 1 to 12. The day is never range-checked, only
        // compared with that month's cutoff.
        string xz = string.Empty;

        // Each month block holds one cutoff day: a day up to and including it gives the earlier
        // sign, a later day gives the next one. Example: y = 1, r = 20 fails r <= 19 and returns
        // 水瓶座. The blocks are separate ifs, but only one month can match.
        if(y == 1)
        {
            if (r <= 19)
                xz = "摩羯座";
            else
                xz = "水瓶座";
        }

        if (y == 2)
        {
            if (r <= 18)
                xz = "水瓶座";
            else
                xz = "双鱼座";
        }

        if (y == 3)
        {
            if (r <= 20)
                xz = "双鱼座";
            else
                xz = "白羊座";
        }

        if (y == 4)
        {
            if (r <= 20)
                xz = "白羊座";
            else
                xz = "金牛座";
        }
        if (y == 5)
        {
            if (r <= 20)
                xz = "金牛座";
            else
                xz = "双子座";
        }
        if (y == 6)
        {
            if (r <= 21)
                xz = "双子座";
            else
                xz = "巨蟹座";
        }
        if (y == 7)
        {
            if (r <= 22)
                xz = "巨蟹座";
            else
                xz = "狮子座";
        }
        if (y == 8)
        {
            if (r <= 22)
                xz = "狮子座";
            else
                xz = "处女座";
        }
        if (y == 9)
        {
            if (r <= 22)
                xz = "处女座";
            else
                xz = "天秤座";
        }
        if (y == 10)
        {
            if (r <= 23)
                xz = "天秤座";
            else
                xz = "天蝎座";
        }
        if (y == 11)
        {
            if (r <= 22)
                xz = "天蝎座";
            else
                xz = "射手座";
        }
        if (y == 12)
        {
            if (r <= 21)
                xz = "射手座";
            else
                xz = "摩羯座";
        }

        return xz;
    }

    /// <summary>
    /// 按文本显示长度截取文本（a-zA-Z0-9:1   汉字：2）
    /// </summary>
    /// <param name="stringToSub"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public static string GetFirstString(String stringToSub, int length)
    {
        // Matches a single character in the common CJK range. Such characters count 2 toward the
        // display length and every other character counts 1.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[\u4e00-\u9fa5]+");
        // A null stringToSub throws here; an empty one returns an empty string.
        char[] stringChar = stringToSub.ToCharArray();
        StringBuilder sb = new StringBuilder();
        int nLength = 0;
        bool isCut = false;
        // Scans left to right, adding 1 or 2 per character, and stops at the first character that
        // takes the running total above length.
        for (int i = 0; i < stringChar.Length; i++)
        {
            if (regex.IsMatch((stringChar[i]).ToString()))
            {
                sb.Append(stringChar[i]);
                nLength += 2;
            }
            else
            {
                sb.Append(stringChar[i]);
                nLength = nLength + 1;
            }
            if (nLength > length)
            {
                isCut = true;
                break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 随机码
    /// </summary>
    /// <param name="len"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    static string GetChart(int len, long value)
    {
        // Writes base-36 digits least significant first and keeps adding '0' once value reaches
        // zero, so the result has exactly len characters. Example: len 3, value 38 gives 38 % 36 =
        // 2, then 1, then 0, which is "210".
        StringBuilder outStr = new StringBuilder();
        while (true)
        {
            outStr.Append(CHAR[(Int32)(value % 36L)]);

            value /= 36L;

            // 长度足够退出循环
            if (outStr.Length == len)
                break;
        }

        return outStr.ToString();
    }

    /// <summary>
    /// 生成ID
    /// </summary>
    /// <param name="len">长度</param>
    /// <param name="count">数量</param>
    /// <returns>随机数</returns>
    public static List<string> GetRandString(int len, int count)
    {
        // 最大生成数量
        double maxLen = System.Math.Pow(36, len);

        // 溢出
        if (maxLen > 9223372036854775807L)
        {
            return null;
        }

        // The check above lets len 12 through, since 36^12 is about 4.7e18, while len 13 returns
        // null.
        long tempMaxLen = (long)maxLen;

        // count可以生成的最大数量
        long avg = tempMaxLen / count;

        // 溢出
        if (avg > 2147483647L)
        {
            return null;
        }

        // avg is the width of each of count equal buckets. Example: len 2 and count 100 give 1296
        // / 100 = 12, so value k is drawn from 12k + 1 to 12k + 11.
        int avg2 = (int)avg;

        // Buckets narrower than 3 are refused, so asking for nearly 36^len codes returns null
        // instead of a list.
        if (avg2 < 3)
        {
            return null;
        }

        // 生成最大范围
        long tempHistoryValue = 0;
        List<string> charList = new List<string>();

        System.Random random = new System.Random();
        // Each draw falls strictly inside its own bucket and the buckets never overlap, so the
        // values are distinct. The largest value stays below count * avg2, which is at most
        // 36^len, so GetChart never drops a digit and the strings are distinct too. The loop ends
        // after exactly count entries.
        while (true)
        {
            // 在当前区间内取随机值
            long val = random.Next(1, avg2) + tempHistoryValue;
            // 增加范围，保证不会取到重复的值
            tempHistoryValue += avg2;

            charList.Add(GetChart(len, val));

            if (charList.Count == count)
            {
                break;
            }
        }

        // 排序
        charList = SortByRandom(charList);

        // SortByRandom has already reordered this list in place, so the codes no longer come out
        // in ascending bucket order.
        return charList;
    }

    /// <summary>
    /// 随机排序一个列表
    /// </summary>
    /// <param name="charList">列表</param>
    static List<string> SortByRandom(List<string> charList)
    {
        System.Random random = new System.Random();

        // Each position swaps with an index drawn from the whole list, its own index included, so
        // an element can move more than once. The list is changed in place and the same instance
        // is returned.
        for (int i = 0; i < charList.Count; i++)
        {
            int index = random.Next(0, charList.Count);
            // 交换
            string temp = charList[i];
            charList[i] = charList[index];
            charList[index] = temp;
        }

        return charList;
    }
}
