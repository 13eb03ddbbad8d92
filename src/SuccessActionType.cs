namespace utils
{
    /// <summary>
    /// successHandler methods sent from the achievement view.
    /// </summary>
    public enum SuccessActionType
    {
        成就领奖界面 = 2,
        成就领奖 = 3
    }
}
