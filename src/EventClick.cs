/*
 * Keeps a static set of click names to block repeat clicks. RegisterClick admits a name once and
 * then refuses it until UnRegisterClick removes it. The public strings name the main-screen
 * buttons that callers pass in.
 */
using System.Collections.Generic;
/// <summary>
/// 按钮控件
/// </summary>
public class EventClick
{
    /// <summary>
    /// Every stored value is true, because entries are only ever added as true and are removed
    /// outright, so holding a key means that click is in progress.
    /// </summary>
    private static Dictionary<string, bool> clicks = new Dictionary<string, bool>();

    //主界面
    public static string OpenTaskWin = "OpenTaskWin";    //首页--主界面 任务
    public static string OpenClothesWin = "OpenClothesWin";  //首页--时装店 
    public static string OpenSuccessWin = "OpenSuccessWin";  //首页--成就
    public static string OpenFishingWin = "OpenFishingWin";    //首页--钓鱼
    public static string OpenFriendWin = "OpenFriendWin";    //首页--好友
    public static string OpenDiaryWin = "OpenDiaryWin";    //首页--日志
    public static string EntryHouse = "EntryHouse2"; // 进入house


    /// <summary>
    /// 注册一个控件
    /// </summary>
    /// <param name="clickName"></param>
    /// <returns></returns>
    public static bool RegisterClick(string clickName)
    {
        // Example: RegisterClick("OpenTaskWin") returns true, a second call returns false, and
        // after UnRegisterClick the next call returns true again.
        if (clicks.ContainsKey(clickName))
        {
            if (clicks[clickName])
                return false;
        }
        else
        {
            clicks.Add(clickName, true);
        }

        return true;
    }

    /// <summary>
    /// 解除注册（防止多次点击）
    /// </summary>
    /// <param name="clickName"></param>
    public static void UnRegisterClick(string clickName)
    {
        if (clicks.ContainsKey(clickName))
        {
            clicks.Remove(clickName);
        }
    }

}
