/*
 * Sends the two "eggHandler" requests, appending method and then eggCode, and reports each reply
 * through callBack. A play request reads a RewardInfo list, gives it to callBack and then applies
 * it through SyncRewardInfo.UpdateMoneyGold. An info request passes its int Body to callBack.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 扭蛋相关的service
/// </summary>
public class EggService : MonoBehaviour 
{
    public class EggRewardResponse :ResultModel
    {
        public List<RewardInfo> Body { get; set; }
    }

    public class EggInfoResponse :ResultModel
    {
        public int Body { get; set; }
    }

    public static void CtosAction(int method,string eggCode, HttpHelper.ProcessDelegate2 callBack = null)
    { 
        HttpHelper.Instance.CreateHttp("eggHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(eggCode);
        switch(method)
        {
            // C# rejects duplicate case labels, so EggType.Play cannot have the value 2. Any
            // method value that matches neither case sends nothing.
            case (int)EggType.Play:
                HttpHelper.Instance.Send(GetRewardAction,callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(GetEggInfoAction, callBack);
                break;
        }
    }
    /// <summary>
    /// 领取扭蛋的回调
    /// </summary>
    /// <param name="responseJson"></param>
    public static void GetRewardAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        EggRewardResponse result = JsonHelper.DeserializeJsonSingle<EggRewardResponse>(responseJson);
        if (result.Success)
        {
            // callBack receives the rewards before UpdateMoneyGold applies them.
            if (callBack != null)
                callBack(result.Body);
            SyncRewardInfo.UpdateMoneyGold(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
    /// <summary>
    /// 扭蛋信息的回调
    /// </summary>
    /// <param name="responseJson"></param>
    public static void GetEggInfoAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        EggInfoResponse result = JsonHelper.DeserializeJsonSingle<EggInfoResponse>(responseJson);
        if (result.Success)
        {
            // This handler has no failure branch, so an unsuccessful reply shows no alert and does
            // not invoke callBack.
            if (callBack != null)
                callBack(result.Body);
        }
    }
}
