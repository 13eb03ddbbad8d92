/*
 * Sends the six actions of the "hdsdhandler" server handler and turns each JSON reply into a
 * callback result or a float alert. CtosAction builds a request on the shared HttpHelper.Instance,
 * appending method and then day, and picks the response handler by method. Methods 1 to 6 go to
 * the gold-egg check, the gold-egg claim, the Christmas info and sign-in handlers, and the New
 * Year info and sign-in handlers. Each handler deserializes the reply into a ResultModel subtype.
 * On Success it invokes callBack when one was given, and the claim and sign-in handlers also pass
 * the reward list to SyncRewardInfo.UpdateMoneyGold. On failure most handlers show the server
 * Message when it is not empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleEggsService : MonoBehaviour
{
    /// <summary>
    /// Reply shape with a RewardInfo list in Body and a nested ResultModel in LinkBody.
    /// </summary>
    public class EggRewardInfoResponse: ResultModel
    {
        public List<RewardInfo> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// 节日数据
    /// </summary>
    public class ChristmasInfoResponse : ResultModel
    {
        /// <summary>
        /// ChristmasAction hands this SdSignInfo to callBack exactly as it was deserialized.
        /// </summary>
        public SdSignInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class NewYearInfoResponse:ResultModel
    {
        /// <summary>
        /// NewYearAction hands this YdInfo to callBack exactly as it was deserialized.
        /// </summary>
        public YdInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Used by RecieveGoldEggAction and by both sign-in handlers; its Body list is what
    /// SyncRewardInfo.UpdateMoneyGold receives.
    /// </summary>
    public class RewardSignResponse:ResultModel
    {
        public List<RewardInfo> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// day is appended for every method and is 0 when the caller leaves it out. CreateHttp must run
    /// before the AddParameter calls, and Send must run last, because all three act on the one
    /// shared HttpHelper.Instance. A method outside 1 to 6 matches no case, so the request is built
    /// but never sent and callBack never runs.
    /// </summary>
    public static void CtosAction(int method,int day=0,HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("hdsdhandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(day);
        switch(method)
        {
            case 1:
                HttpHelper.Instance.Send(JudgeGoldEggAction,callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(RecieveGoldEggAction,callBack);
                break;
            case 3:
                HttpHelper.Instance.Send(ChristmasAction,callBack);
                break;
            case 4:
                HttpHelper.Instance.Send(ChristmasSignAction, callBack);
                break;
            case 5:
				HttpHelper.Instance.Send(NewYearAction, callBack);
                break;
            case 6:
                HttpHelper.Instance.Send(NewYearSignAction, callBack);
                break;
        }
    }

    /// <summary>
    /// 判断扭蛋的回调
    /// </summary>
    /// <param name="responseJson"></param>
    static void JudgeGoldEggAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        // Both branches pass result.Success, so a given callBack always receives true or false.
        // Unlike the other handlers, a failure here shows no alert.
        if (result.Success)
        {
            if (callBack != null)
                callBack(result.Success);
        }
        else
        {
            if (callBack != null)
                callBack(result.Success);
        }
    }

    /// <summary>
    /// 领取扭蛋的回调
    /// </summary>
    /// <param name="responseJson"></param>
    static void RecieveGoldEggAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        RewardSignResponse result = JsonHelper.DeserializeJsonSingle<RewardSignResponse>(responseJson);
        // callBack gets the reward list before UpdateMoneyGold runs and before the success alert,
        // so code in the callback runs ahead of that sync.
        if (result.Success)
        {
            if (callBack != null)
                callBack(result.Body);
            SyncRewardInfo.UpdateMoneyGold(result.Body);
            AlertHelper.ShowFloatAlert("领取成功！");
        }
        else
        {
            // A failure with a null or empty Message shows nothing, and callBack is not invoked,
            // so a caller waiting on it gets no signal.
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 节日信息的回调
    /// </summary>
    static void ChristmasAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ChristmasInfoResponse result = JsonHelper.DeserializeJsonSingle<ChristmasInfoResponse>(responseJson);
        if (result.Success)
        {
            if (callBack != null)
                callBack(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 节日签到的回调
    /// </summary>
    static void ChristmasSignAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        RewardSignResponse result = JsonHelper.DeserializeJsonSingle<RewardSignResponse>(responseJson);
        if (result.Success)
        {
            // The sign-in callBack receives null rather than the reward list. The rewards are
            // applied only through UpdateMoneyGold on the next line.
            if (callBack != null)
                callBack(null);
            SyncRewardInfo.UpdateMoneyGold(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 春节签到信息的回调
    /// </summary>
    static void NewYearAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        NewYearInfoResponse result = JsonHelper.DeserializeJsonSingle<NewYearInfoResponse>(responseJson);
        if (result.Success)
        {
            if (callBack != null)
                callBack(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 春节签到的回调
    /// </summary>
    static void NewYearSignAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        RewardSignResponse result = JsonHelper.DeserializeJsonSingle<RewardSignResponse>(responseJson);
        if (result.Success)
        {
            // Same flow as ChristmasSignAction: callBack gets null, then the reward list goes to
            // UpdateMoneyGold.
            if (callBack != null)
                callBack(null);
            SyncRewardInfo.UpdateMoneyGold(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
}
