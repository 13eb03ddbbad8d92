/*
 * Runs the fishing flow over "fishHandler" and turns each reply into shared state, a callback
 * value or an alert. CtosAction always appends six parameters in a fixed order and maps nine
 * methods to five handlers. The join case goes to JoinBack, methods 2, 3, 5, 6 and 7 to
 * NormalBack, 4 to FishEndBack, 8 to BuyActionBack and 9 to FishSyncBack. JoinBack is the only
 * handler that writes UserData, storing the fish list and scene code. The others give callBack
 * null, a string, the whole end response or a FishSyncInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishingService : MonoBehaviour
{

    /// <summary>
    /// Join reply: Body is the fish list, and LinkBody wraps the scene code string in its own Body.
    /// </summary>
    class FishScenesResponse : ResultModel
    {
        public List<FishInfo> Body { get; set; }
        public FishSceneLinkBody LinkBody { get; set; }
    }

    class FishActionResponse : ResultModel
    {
        public string Body { get; set; }
    }

    /// <summary>
    /// This type is public, as is FishEndLinkBody, because FishEndBack hands the whole response to
    /// callBack. Code outside this class can cast to it only because it is visible.
    /// </summary>
    public class FishEndResponse : ResultModel
    {
        public FishReport Body { get; set; }
        public FishEndLinkBody LinkBody { get; set; }
    }

    /// <summary>
    /// Its Body is a MsgInfo list that travels inside FishEndResponse.LinkBody.
    /// </summary>
    public class FishEndLinkBody : ResultModel
    {
        public List<MsgInfo> Body { get; set; }
    }
    class FishSceneLinkBody : ResultModel
    {
        public string Body { get; set; }
    }

    class FishSyncResponse : ResultModel
    {
        public FishSyncInfo Body { get; set; }
    }

    public static void CtosAction(int method,string scenecode="", string sitecode = "", string baitcode = "", int sitenum = 0, int completetype = 0,HttpHelper.ProcessDelegate2 callBack=null)
    {
        HttpHelper.Instance.CreateHttp("fishHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(scenecode);
        HttpHelper.Instance.AddParameter(sitecode);
        HttpHelper.Instance.AddParameter(baitcode);
        HttpHelper.Instance.AddParameter(sitenum);
        HttpHelper.Instance.AddParameter(completetype);
        switch (method)
        {
            // The JOIN label comes from FishingType. Since C# forbids duplicate case labels, its
            // integer value cannot be any of 2 to 9.
            case (int)FishingType.JOIN:
                HttpHelper.Instance.Send(JoinBack, callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(NormalBack, callBack);
                break;
            case 3:
                HttpHelper.Instance.Send(NormalBack, callBack);
                break;
            case 4:
                HttpHelper.Instance.Send(FishEndBack, callBack);
                break;
            case 5:
                HttpHelper.Instance.Send(NormalBack, callBack);
                break;
            case 6:
                HttpHelper.Instance.Send(NormalBack, callBack);
                break;
            case 7:
                HttpHelper.Instance.Send(NormalBack, callBack);
                break;
            case 8:
                HttpHelper.Instance.Send(BuyActionBack, callBack);
                break;
            case 9:
                HttpHelper.Instance.Send(FishSyncBack, callBack);
                break;

            // Any other method builds the request but sends nothing, so callBack never fires.
            default:
                break;
        }
    }

    static void JoinBack(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FishScenesResponse response = JsonHelper.DeserializeJsonSingle<FishScenesResponse>(responseJson);
        if (response.Success)
        {
            // FishInfos and FishSceneCode are written before callBack(null), so the callback reads
            // the join result from UserData rather than from its argument.
            UserData.Instance().FishInfos = response.Body;
            UserData.Instance().FishSceneCode = response.LinkBody.Body;
            if (callBack != null)
                callBack(null);
        }
        else
        {
            // A refused join (e.g. a wrong scene code) frees the join buttons for the next try.
            EventClick.UnRegisterClick(EventClick.OpenFishingWin);
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }

    /// <summary>
    /// Shared by five methods. It reads only Success and Message and gives callBack null.
    /// </summary>
    static void NormalBack(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel response = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(null);
        }
        else
        {
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }

    static void BuyActionBack(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FishActionResponse response = JsonHelper.DeserializeJsonSingle<FishActionResponse>(responseJson);
        if (response.Success)
        {
            // Body is a plain string here, passed through unchanged.
            if (callBack != null)
                callBack(response.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }

    static void FishEndBack(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FishEndResponse response = JsonHelper.DeserializeJsonSingle<FishEndResponse>(responseJson);
        if (response.Success)
        {
            // Passes the response itself rather than Body, so the callback can reach both the
            // FishReport and the LinkBody message list.
            if (callBack != null)
                callBack(response);
        }
        else
        {
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }

    static void FishSyncBack(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FishSyncResponse response = JsonHelper.DeserializeJsonSingle<FishSyncResponse>(responseJson);
        if (response.Success)
        {
            // callBack gets the FishSyncInfo Body; nothing is stored.
            if (callBack != null)
                callBack(response.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(response.Message))
                AlertHelper.ShowFloatAlert(response.Message);
        }
    }


}
