/*
 * Drives every farm request through "farmHandler" and passes each reply's payload to the caller.
 * CtosAction appends eight parameters in a fixed order on every call, filling unused ones with 0
 * or an empty string, and dispatches by method to one of fourteen handlers. The object given to
 * callBack depends on method. Methods 1 and 14 give a FarmInfo, 3 a Build, 4 a SeedInfo, and 5 and
 * 12 an int. Method 7 gives a PlantsOutPut list, 9 a MessageInfo list and 10 a Build list. Methods
 * 2, 6, 8, 11 and 13 give null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 农场Service
/// </summary>
public class FarmService : MonoBehaviour
{
    public class FarmInfoResponse : ResultModel
    {
        public FarmInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class PlantsOutPutResponse : ResultModel
    {
        /// <summary>
        /// This type is read by GetFriendFarmAction, not by GetPlantOutPutAction, which reads a
        /// bare ResultModel.
        /// </summary>
        public List<PlantsOutPut> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class SeedResponse : ResultModel
    {
        public SeedInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class FarmBuildInfoResponse : ResultModel
    {
        public List<Build> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class BuyBuildInfoResponse : ResultModel
    {
        public Build Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// ManurePlantAction reads this type too, so its Body is also an int.
    /// </summary>
    public class WaterInfoResponse : ResultModel
    {
        public int Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class FarmDiaryInfoResponse : ResultModel
    {
        public List<MessageInfo> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Same shape as FarmInfoResponse, so method 14 hands callBack the same FarmInfo type as method
    /// 1.
    /// </summary>
    public class RandomFriendInfoResponse : ResultModel
    {
        public FarmInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// 农场Service
    /// </summary>
    /// <param name="method">方法，1：请求农场信息，2：清除农场障碍，3：购买农场土地，4：种植作物，5：浇水，6:收取作物，7：访问好友农场，8：出售收获，9:请求留言数据，10：请求农场装饰数据，11：保存农场装饰数据</param>
    /// <param name="friendId">好友ID</param>
    /// <param name="oCode">种子Guid，农场障碍Guid</param>
    /// <param name="seedCode">农场类型，种子类型</param>
    /// <param name="landId">作物所在土地ID</param>
    /// <param name="seedId">种子ID</param>
    /// <param name="count">种子数量</param>
    /// <param name="buildInfo">农场装饰json数据</param>
    /// <param name="callBack">回调函数</param>
    public static void CtosAction(int method, int friendId = 0, string oCode = "", string seedCode = "", int landId = 0, int seedId = 0, int count = 0, string buildInfo = "", HttpHelper.ProcessDelegate2 callBack = null)
    {
        // The eight AddParameter calls run for every method in this order, and moving one shifts
        // the position of every later parameter. For example, a call given only method and landId
        // still sends friendId 0, oCode "" and seedCode "" ahead of landId.
        HttpHelper.Instance.CreateHttp("farmHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(friendId);
        HttpHelper.Instance.AddParameter(oCode);
        HttpHelper.Instance.AddParameter(seedCode);
        HttpHelper.Instance.AddParameter(landId);
        HttpHelper.Instance.AddParameter(seedId);
        HttpHelper.Instance.AddParameter(count);
        HttpHelper.Instance.AddParameter(buildInfo);
        switch (method)
        {
            case 1:
                HttpHelper.Instance.Send(RecieveFarmInfoAction, callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(ObstacleClearAction, callBack);
                break;
            case 3:
                HttpHelper.Instance.Send(BuyFarmLandAction, callBack);
                break;
            case 4:
                HttpHelper.Instance.Send(PlantSeedAction, callBack);
                break;
            case 5:
                HttpHelper.Instance.Send(WaterPlantsAction, callBack);
                break;
            case 6:
                HttpHelper.Instance.Send(GetPlantOutPutAction, callBack);
                break;
            case 7:
                HttpHelper.Instance.Send(GetFriendFarmAction, callBack);
                break;
            case 8:
                HttpHelper.Instance.Send(SellOutPutAction, callBack);
                break;
            case 9:
                HttpHelper.Instance.Send(GetFarmDiaryAction, callBack);
                break;
            case 10:
                HttpHelper.Instance.Send(GetFarmBuildAction, callBack);
                break;
            case 11:
                HttpHelper.Instance.Send(SaveFarmBuildAction, callBack);
                break;
            // Codes 12, 13 and 14 are absent from the method list in the summary above. They go to
            // ManurePlantAction, BingoPlantAction and RandomVisitAction. Any other value leaves
            // the request unsent.
            case 12:
                HttpHelper.Instance.Send(ManurePlantAction, callBack);
                break;
            case 13:
                HttpHelper.Instance.Send(BingoPlantAction, callBack);
                break;
            case 14:
                HttpHelper.Instance.Send(RandomVisitAction, callBack);
                break;
        }
    }

    /// <summary>
    /// 请求农场响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void RecieveFarmInfoAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FarmInfoResponse result = JsonHelper.DeserializeJsonSingle<FarmInfoResponse>(responseJson);

        if (result.Success)
        {
            //返回具体装扮农场的值
            if (callBack != null)
                callBack(result.Body);
        }
        else
        {
            // On failure this handler only writes to the Unity console through
            // MonoBehaviour.print. The server Message is not shown and callBack is not invoked.
            print("fail");
        }
    }
    /// <summary>
    /// 清除农场障碍响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void ObstacleClearAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (result.Success)
        {
            // callBack receives null; nothing from the reply is passed on or stored.
            if (callBack != null)
                callBack(null);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
    /// <summary>
    /// 购买农场土地响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void BuyFarmLandAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        BuyBuildInfoResponse result = JsonHelper.DeserializeJsonSingle<BuyBuildInfoResponse>(responseJson);
        if (result.Success)
        {
            // callBack gets the single Build deserialized from Body.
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
    /// 种植种子响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void PlantSeedAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        SeedResponse result = JsonHelper.DeserializeJsonSingle<SeedResponse>(responseJson);
        if (result.Success)
        {
            // The SeedInfo from Body goes straight to callBack. Unlike DressService and
            // EventService, nothing is cached in UserData here.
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
    /// 作物浇水响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void WaterPlantsAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        WaterInfoResponse result = JsonHelper.DeserializeJsonSingle<WaterInfoResponse>(responseJson);
        if (result.Success)
        {
            // The int Body is passed to callBack unchanged.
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
    /// 获取作物响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void GetPlantOutPutAction(string responseJson,List<object> sendparams,HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);

        if (result.Success)
        {
            // The harvest reply is read as a bare ResultModel, so any payload is dropped and
            // callBack gets null.
            if (callBack != null)
                callBack(null);

        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 点击进去好友农场响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void GetFriendFarmAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        // The reply is read as PlantsOutPutResponse, so callBack receives a List<PlantsOutPut>
        // rather than a FarmInfo.
        PlantsOutPutResponse result = JsonHelper.DeserializeJsonSingle<PlantsOutPutResponse>(responseJson);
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
    /// 出售作物响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void SellOutPutAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (result.Success)
        {
            // The sale reply carries no data here, so callBack gets null and only learns that the
            // call succeeded.
            if (callBack != null)
                callBack(null);

        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
    /// <summary>
    /// 留言列表响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void GetFarmDiaryAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FarmDiaryInfoResponse result = JsonHelper.DeserializeJsonSingle<FarmDiaryInfoResponse>(responseJson);
        if (result.Success)
        {
            // callBack receives the MessageInfo list as it was deserialized.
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
    /// 请求农场装饰列表响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void GetFarmBuildAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        FarmBuildInfoResponse result = JsonHelper.DeserializeJsonSingle<FarmBuildInfoResponse>(responseJson);
        if (result.Success)
        {
            // callBack receives the list of Build entries.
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
    /// 保存农场装饰列表响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    private static void SaveFarmBuildAction(string responseJson,List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (result.Success)
        {
            // Saving returns no data, so callBack(null) only signals success.
            if (callBack != null)
                callBack(null);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 请求施肥作物响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void ManurePlantAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        WaterInfoResponse result = JsonHelper.DeserializeJsonSingle<WaterInfoResponse>(responseJson);
        if (result.Success)
        {
            // The reply is read as WaterInfoResponse, so callBack gets an int, just as with method
            // 5.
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
    /// 请求一键收获响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void BingoPlantAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (result.Success)
        {
            // The harvest-all reply is read as a bare ResultModel and callBack gets null, as with
            // method 6.
            if (callBack != null)
                callBack(null);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    /// <summary>
    /// 请求随机访客响应数据
    /// </summary>
    /// <param name="responseJson">响应json数据</param>
    /// <param name="callBack">回调方法</param>
    private static void RandomVisitAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        RandomFriendInfoResponse result = JsonHelper.DeserializeJsonSingle<RandomFriendInfoResponse>(responseJson);
        if (result.Success)
        {
            // callBack gets a FarmInfo, the same type method 1 delivers, so one display path can
            // take either reply.
            if (callBack != null)
                callBack(result.Body);
        }
        else
        {
            // As in the other handlers here, a failed reply with no Message is silent and callBack
            // never runs.
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
}
