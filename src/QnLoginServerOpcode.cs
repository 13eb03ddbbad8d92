/// <summary>
/// userHandler methods, passed as plain ints.
/// </summary>
public static class QnLoginServerOpcode
{
    /// <summary>
    /// 注册（设置昵称）
    /// </summary>
    public const int SetNickname = 1;
    /// <summary>
    /// 修改个人信息
    /// </summary>
    public const int UserInfo = 4;
}
