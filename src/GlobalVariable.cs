/*
 * Shared constants for the target server number, login, register and version-check requests, the
 * API and upload addresses, and download roots.
 */
using UnityEngine;

public static class GlobalVariable
{
    #region 专用变量
    public const string COME = "mitemex";

    public const string SERVER = "1";//目标服务器编号
    #endregion

    #region 登录注册渠道服务器地址
    /// <summary>
    /// These templates take numbered format slots for user name, password, sign and, for login, a
    /// fourth value.
    /// </summary>
    public const string LoginUrl = "http://login.game.example/login.aspx?username={0}&pwd={1}&sign={2}&opendev={3}";
    public const string LoginKey = "YOUR_LOGIN_KEY";
    public const string RegisterUrl = "http://login.game.example/register.aspx?username={0}&pwd={1}&sign={2}";
    public const string BanshuUrl = "http://login.game.example/version.aspx?gamecode=girl";
    #endregion

    #region 本地调试修改Api接口
    /// <summary>
    /// These are static fields, not const, so they can change at run time.
    /// </summary>
    public static string ApiUrl = "http://203.0.113.10:8090/api/";
    public static string UploadImageUrl = "http://203.0.113.10:82/upload.ashx";
    #endregion

    #region 发布服务器地址
    public const string ImageUrl = "http://static.game.example/magic/res/";
    public const string ApkUrl = "http://static.game.example/magic/apk/";
    #endregion
}
