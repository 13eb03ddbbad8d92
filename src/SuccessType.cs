namespace utils
{
    /// <summary>
    /// Achievement kinds, as RuleSuccess.Type holds them.
    /// </summary>
    public enum SuccessType
    {
        普通 = 1,
        采集 = 2,
        钓鱼 = 3
    }
}
