using System;

[Serializable]
public class ResultModel
{
    /// <summary>
    /// 200 成功，400 失败
    /// </summary>
    public int Code;
    /// <summary>
    /// Success and InfoCode are kept alongside Code and filled in separately.
    /// </summary>
    public bool Success;
    public int InfoCode;
    public string Message;

}
