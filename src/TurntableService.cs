/*
 * Talks to the "turntableHandler" endpoint for a prize wheel: method 1 fetches the wheel and
 * method 2 spins it, and only the method number is sent. Both handlers pass the whole response to
 * the callback, and a spin also credits the rewards won through SyncRewardInfo.UpdateMoneyGold.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurntableService : MonoBehaviour
{
    public static void CtosAction(int method, HttpHelper.ProcessDelegate2 callBack = null)  //转盘
    {
        HttpHelper.Instance.CreateHttp("turntableHandler");  //handle
        HttpHelper.Instance.AddParameter(method);
        // Any other method adds its parameter but sends nothing.
        switch (method)
        {
            case 1:  //转盘 初始化
                HttpHelper.Instance.Send(GetTurntableAction, callBack);
                break;
            case 2:  //转盘 旋转
                HttpHelper.Instance.Send(RewardAction, callBack);
                break;
        }
    }

    //转盘初始化
    public static void GetTurntableAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        TurntableInfoResponse response = JsonHelper.DeserializeJsonSingle<TurntableInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response);
        }
        else
        {
            // A null or empty message shows no alert.
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }

    //转盘 旋转
    public static void RewardAction(string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
    {
        TurnRewardResponse response = JsonHelper.DeserializeJsonSingle<TurnRewardResponse>(responseJson);
        if (response.Success)
        {
            // The callback runs before the rewards are credited.
            if (callBack != null)
                callBack(response);
            SyncRewardInfo.UpdateMoneyGold(response.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }
}

//转盘消息体-->初始化
public class TurntableInfoResponse : ResultModel
{
    /// <summary>
    /// A string handed to the caller unparsed, inside the whole response.
    /// </summary>
    public string Body { get; set; }
    //泛型
    public ResultModel LinkBody { get; set; }
}

//转盘消息体-->旋转后
public class TurnRewardResponse : ResultModel
{
    public List<RewardInfo> Body { get; set; }
    public TurnRewardLinkBody LinkBody { get; set; }
}

public class TurnRewardLinkBody : ResultModel  //获得的转盘标记
{
    /// <summary>
    /// A string the caller reads from LinkBody after a spin.
    /// </summary>
    public string Body { get; set; }
}
