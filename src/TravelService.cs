/*
 * Sends map, order and shop requests to the "tradehandler" endpoint and turns each JSON reply into
 * typed data. CtosAction adds the same seven parameters in a fixed order, then picks by method
 * number the handler that HttpHelper.Send is given along with the caller's callback. Each handler
 * deserializes into a response class whose Body is what the callback receives and whose LinkBody
 * carries extra amounts. On success many handlers then credit Money or Gold through
 * SyncRewardInfo.UpdateMoneyGold after the callback has run. On failure some show the server
 * message and others do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

//旅游服务
public class TravelService : MonoBehaviour
{
    /// <summary>
    /// Reply to method 1, where Body is the list of the player's maps; Success and Message, used by
    /// every handler, are inherited from ResultModel.
    /// </summary>
    public class MapsInfoResponse : ResultModel
    {
        public List<PlayerMapInfo> Body { get; set; }

        //泛型
        public ResultModel LinkBody { get; set; }
    }
    /// <summary>
    /// Reply shape for methods 2 and 3; method 3 only checks Success and passes null on.
    /// </summary>
    public class MapsSingleInfoResponse : ResultModel
    {
        public MapDetailInfo Body { get; set; }

        //泛型
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Reply to methods 8 and 14: Body is the order list for the callback, and LinkBody.Body is the
    /// amount credited as Money.
    /// </summary>
    public class OrderComResponse : ResultModel  //新订单
    {
        //成功 泛型
        public List<MapOrderInfo> Body { get; set; }

        //泛型
        public NewMapOrderInfo LinkBody { get; set; }
    }

    public class NewMapOrderInfo : ResultModel
    {
        public int Body;
    }

    /// <summary>
    /// Reply to methods 4 and 5, where Body is a single amount: method 4 credits it as Money and
    /// method 5 as Gold.
    /// </summary>
    public class MapsMissonRewardInfoResponse : ResultModel
    {
        public int Body { get; set; }

        //泛型
        public ResultModel LinkBody { get; set; }
    }

    public class MapGiftInfoResponse : ResultModel
    {
        //成功 泛型Table
        public List<MapGiftInfo> Body { get; set; }
        //泛型
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Reply to method 10; its Body list goes both to the callback and directly to UpdateMoneyGold.
    /// </summary>
    public class RewardResponse : ResultModel
    {
        //成功 泛型
        public List<RewardInfo> Body { get; set; }

        //泛型
        public ResultModel LinkBody { get; set; }
    }

    public class ShopResponse : ResultModel
    {
        //成功 泛型
        public List<ShopInfo> Body { get; set; }

        //泛型
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Reply to method 12: Body holds the bought items and LinkBody the two amounts to credit.
    /// </summary>
    public class BuildResponse : ResultModel
    {
        //成功 泛型
        public List<Build> Body { get; set; }

        //泛型
        public ShopPriceInfo LinkBody { get; set; }
    }

    public class DressResponse : ResultModel
    {
        //成功 泛型
        public List<Dress> Body { get; set; }

        //泛型
        public ShopPriceInfo LinkBody { get; set; }
    }

    /// <summary>
    /// The purchase handlers credit Code as Gold and InfoCode as Money.
    /// </summary>
    public class ShopPriceInfo : ResultModel
    {
        public int Code;
        public int InfoCode;
    }

    /// <summary>
    /// The parameters go on in this order for every method, so the server reads them by position,
    /// and unused ones keep their defaults of "" or 0. A method outside 1 to 14 adds them but never
    /// sends, so callBack is never called.
    /// </summary>
    public static void CtosAction(int method, string mapcode = "", string taskcode = "", int ordered = 0, int prestigelevel = 0, int shoptype = 0, string itemcodes = "", HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("tradehandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(mapcode);
        HttpHelper.Instance.AddParameter(taskcode);
        HttpHelper.Instance.AddParameter(ordered);
        HttpHelper.Instance.AddParameter(prestigelevel);
        HttpHelper.Instance.AddParameter(shoptype);
        HttpHelper.Instance.AddParameter(itemcodes);

        switch (method)
        {
            case 1:  //获取已购买地图列表
                HttpHelper.Instance.Send(GetUserMapAction, callBack);
                break;
            case 2:   //获取单个地图信息
                HttpHelper.Instance.Send(GetSingleMapAction, callBack);
                break;
            case 3:   //开始地图任务
                HttpHelper.Instance.Send(StartMapMissonAction, callBack);
                break;
            case 4:   //完成地图任务
                HttpHelper.Instance.Send(MapMissonCompleteAction, callBack);
                break;
            case 5:   //领取地图任务奖励
                HttpHelper.Instance.Send(GetMapMissonRewardAction, callBack);
                break;
            case 6:   //领取新声望订单奖励
                HttpHelper.Instance.Send(GetOrderRewardAction, callBack);
                break;
            case 7:   //删除订单
                HttpHelper.Instance.Send(DeleteOrderAction, callBack);
                break;
            case 8:   //完成订单
                HttpHelper.Instance.Send(OrderCompleteAction, callBack);
                break;
            case 9:   //获取地图礼包列表
                HttpHelper.Instance.Send(GetMapGiftInfoAction, callBack);
                break;
            case 10:   //领取地图礼包
                HttpHelper.Instance.Send(GetMapGiftAction, callBack);
                break;
            case 11:   //获取商店列表
                HttpHelper.Instance.Send(GetShopInfoAction, callBack);
                break;
            case 12:   //购买建材
                HttpHelper.Instance.Send(BuyBuildItemInfoAction, callBack);
                break;
            case 13:   //购买装饰品
                HttpHelper.Instance.Send(BuyDressItemInfoAction, callBack);
                break;
            case 14:   //订单上交需求
                HttpHelper.Instance.Send(OrderRequireCompleteAction, callBack);
                break;

        }
    }

    /// <summary>
    /// Passes the map list on and changes no balances.
    /// </summary>
    private static void GetUserMapAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapsInfoResponse response = JsonHelper.DeserializeJsonSingle<MapsInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);
        }
        else
        {
        }
    }

    private static void GetSingleMapAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapsSingleInfoResponse response = JsonHelper.DeserializeJsonSingle<MapsSingleInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);
        }
        else
        {
        }
    }

    private static void StartMapMissonAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapsSingleInfoResponse response = JsonHelper.DeserializeJsonSingle<MapsSingleInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(null);
        }
        else
        {
        }
    }

    private static void MapMissonCompleteAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapsMissonRewardInfoResponse response = JsonHelper.DeserializeJsonSingle<MapsMissonRewardInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);

            // Example: a Body of 200 reaches UpdateMoneyGold as the single entry { Money, 200 }.
            List<RewardInfo> rs = new List<RewardInfo>();
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.Body });
            SyncRewardInfo.UpdateMoneyGold(rs);
        }
        else
        {
        }
    }

    private static void GetMapMissonRewardAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapsMissonRewardInfoResponse response = JsonHelper.DeserializeJsonSingle<MapsMissonRewardInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);

            List<RewardInfo> rs = new List<RewardInfo>();
            // This is the same amount field as method 4, but here it is credited as Gold and a
            // float alert follows.
            rs.Add(new RewardInfo() { ItemCode = "Gold", ItemCount = response.Body });
            SyncRewardInfo.UpdateMoneyGold(rs);

            AlertHelper.ShowFloatAlert("任务完成，获得奖励！");
        }
        else
        {
        }
    }

    private static void GetOrderRewardAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        // The callback gets the whole response, not Body, so the caller sees both the order list
        // and LinkBody.
        OrderRewardResponse response = JsonHelper.DeserializeJsonSingle<OrderRewardResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response);

            List<RewardInfo> rs = new List<RewardInfo>();
            // Gold and money come from LinkBody.Body's PlayerGold and PlayerMoney, in that order,
            // in one update.
            rs.Add(new RewardInfo() { ItemCode = "Gold", ItemCount = response.LinkBody.Body.PlayerGold });
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.LinkBody.Body.PlayerMoney });
            SyncRewardInfo.UpdateMoneyGold(rs);

            AlertHelper.ShowFloatAlert("订单完成，获得奖励！");
        }
        else
        {
        }
    }

    private static void DeleteOrderAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        // Only Success is read, so the plain ResultModel is enough, and the callback gets null.
        ResultModel response = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(null);

            AlertHelper.ShowFloatAlert("订单已删除！");
        }
        else
        {
        }
    }

    private static void OrderCompleteAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        OrderComResponse response = JsonHelper.DeserializeJsonSingle<OrderComResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);  //订单返回

            List<RewardInfo> rs = new List<RewardInfo>();
            // Example: a LinkBody.Body of 30 credits 30 Money after the callback has received the
            // order list.
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.LinkBody.Body });

            SyncRewardInfo.UpdateMoneyGold(rs);
        }
        else
        {
            // Failure shows the server message here; the handlers for methods 1 to 7 show nothing
            // on failure.
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

    private static void GetMapGiftInfoAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        MapGiftInfoResponse response = JsonHelper.DeserializeJsonSingle<MapGiftInfoResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);
        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

    private static void GetMapGiftAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        RewardResponse response = JsonHelper.DeserializeJsonSingle<RewardResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);     //返回 奖励列表

            // Body is handed on whole, so every RewardInfo in it reaches the balance update, not
            // just one Money or Gold entry.
            SyncRewardInfo.UpdateMoneyGold(response.Body);  //金钱与金币

            AlertHelper.ShowFloatAlert("领取成功");
        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

    private static void GetShopInfoAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ShopResponse response = JsonHelper.DeserializeJsonSingle<ShopResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);

        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

    private static void BuyBuildItemInfoAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        BuildResponse response = JsonHelper.DeserializeJsonSingle<BuildResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);

            List<RewardInfo> rs = new List<RewardInfo>();
            // Example: a LinkBody of { Code 10, InfoCode 0 } gives the entries { Gold, 10 } and {
            // Money, 0 }.
            rs.Add(new RewardInfo() { ItemCode = "Gold", ItemCount = response.LinkBody.Code });
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.LinkBody.InfoCode });
            SyncRewardInfo.UpdateMoneyGold(rs);  //金钱与金币

            AlertHelper.ShowFloatAlert("购买成功！");
        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }
    private static void BuyDressItemInfoAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        DressResponse response = JsonHelper.DeserializeJsonSingle<DressResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);

            List<RewardInfo> rs = new List<RewardInfo>();
            // Uses the same Code-to-Gold and InfoCode-to-Money mapping as building purchases.
            rs.Add(new RewardInfo() { ItemCode = "Gold", ItemCount = response.LinkBody.Code });
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.LinkBody.InfoCode });
            SyncRewardInfo.UpdateMoneyGold(rs);  //金钱与金币

            AlertHelper.ShowFloatAlert("购买成功！");
        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

    /// <summary>
    /// Same flow and reply shape as OrderCompleteAction, but for method 14.
    /// </summary>
    private static void OrderRequireCompleteAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)  //声望订单物品上交
    {
        OrderComResponse response = JsonHelper.DeserializeJsonSingle<OrderComResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);  //返回订单列表

            List<RewardInfo> rs = new List<RewardInfo>();
            rs.Add(new RewardInfo() { ItemCode = "Money", ItemCount = response.LinkBody.Body });  //物品成功交易金钱增加

            SyncRewardInfo.UpdateMoneyGold(rs);
        }
        else
        {
            AlertHelper.ShowFloatAlert(response.Message);
            //提示信息
        }
    }

}

//订单奖励消息体
public class OrderRewardResponse : ResultModel
{
    /// <summary>
    /// Reply to method 6, which GetOrderRewardAction passes to its callback whole.
    /// </summary>
    public List<MapOrderInfo> Body { get; set; }

    public MapOrderReceive LinkBody { get; set; }
}

public class MapOrderReceive : ResultModel
{
    /// <summary>
    /// Holds PlayerGold and PlayerMoney, which GetOrderRewardAction reads to credit both
    /// currencies.
    /// </summary>
    public MapOrderReceiveInfo Body;
}
