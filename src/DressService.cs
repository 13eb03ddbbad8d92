/*
 * Sends the four dress requests of "dressHandler" and applies each reply to the local player data.
 * CtosAction appends method, recoverinfo and wearinfo in that fixed order on every call. It then
 * chooses the handler: 1 goes to GetDressdAction, 2 to GetAllDressAction, 3 to RecoverDressAction
 * and 4 to WearDressAction. On success, GetAllDressAction and RecoverDressAction write into
 * UserData.Instance().OwnerInfo before invoking callBack with null, so callers read the updated
 * state rather than a payload. WearDressAction also starts a follow-up UserFaceService request.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 装扮相关service
/// </summary>
public class DressService : MonoBehaviour
{
    public class DressListResponse : ResultModel
    {
        public List<Dress> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class DressRecoveryResponse : ResultModel
    {
        public object Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// recoverinfo and wearinfo are sent for every method, as empty strings when omitted. Any
    /// method outside 1 to 4 builds the request but never sends it.
    /// </summary>
    public static void CtosAction(int method, string recoverinfo = "", string wearinfo = "", HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("dressHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(recoverinfo);
        HttpHelper.Instance.AddParameter(wearinfo);
        switch (method)
        {
            case 1:
                HttpHelper.Instance.Send(GetDressdAction, callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(GetAllDressAction, callBack);
                break;
            case 3:
                HttpHelper.Instance.Send(RecoverDressAction, callBack);
                break;
            case 4:
                HttpHelper.Instance.Send(WearDressAction, callBack);
                break;
        }
    }

    public static void GetDressdAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        DressListResponse result = JsonHelper.DeserializeJsonSingle<DressListResponse>(responseJson);
        if (result.Success)
        {

        }
        else
        {

            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    public static void GetAllDressAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        DressListResponse result = JsonHelper.DeserializeJsonSingle<DressListResponse>(responseJson);
        if (result.Success)
        {
            // The owned-dress list is replaced as a whole before callBack(null), so the callback
            // already sees the new list.
            UserData.Instance().OwnerInfo.DresseList = result.Body;
            if (callBack != null)
                callBack(null);
        }
        else
        {

            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    public static void RecoverDressAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        DressRecoveryResponse result = JsonHelper.DeserializeJsonSingle<DressRecoveryResponse>(responseJson);
        if (result.Success)
        {
            // Body arrives untyped as object and is converted with Convert.ToInt32, which accepts
            // a boxed number or a numeric string. For example, a Body of 1500 sets PlayerGold to
            // 1500, replacing the old value rather than adding to it.
            UserData.Instance().OwnerInfo.Player.PlayerGold = System.Convert.ToInt32(result.Body);
            if (callBack != null)
                callBack(null);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    public static void WearDressAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (result.Success)
        {
            // callBack runs before UserFaceService.CtosAction(1) is issued, and that call builds a
            // new request on the shared HttpHelper.Instance.
            if (callBack != null)
                callBack(null);
            //更新prefab
            UserFaceService.CtosAction(1);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
}
