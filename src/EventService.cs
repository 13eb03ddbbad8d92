/*
 * Fetches and completes events through "eventHandler". CtosAction always sends method, roomId and
 * eventId in that order, with both ids defaulting to 0. Method 1 goes to GetEventAction and method
 * 2 to CompleteEventAction. A successful fetch first stores the event list in
 * UserData.Instance().EventData, then passes it to callBack, then asks the event manager to load
 * events. Storing first means both the callback and the loader see the new list.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 自定义消息的services
/// </summary>
public class EventService : MonoBehaviour {
    public class EventListResponse : ResultModel
    {
        public List<EventModel> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class EventCompleteResponse : ResultModel
    {
        public int Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public static void CtosAction(int method, int roomId = 0, int eventId = 0, HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("eventHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(roomId);
        HttpHelper.Instance.AddParameter(eventId);
        switch (method)
        {
            case 1:
                HttpHelper.Instance.Send(GetEventAction, callBack);
                break;
            case 2:
                HttpHelper.Instance.Send(CompleteEventAction,callBack);
                break;
        }
    }
    /// <summary>
    /// 获取事件的回调
    /// </summary>
    /// <param name="responseJson"></param>
    public static void GetEventAction(string responseJson, List<object> sendparams,HttpHelper.ProcessDelegate2 callBack)
    {
        EventListResponse result = JsonHelper.DeserializeJsonSingle<EventListResponse>(responseJson);
        if (result.Success)
        {
            UserData.Instance().EventData = result.Body;
            //刷新event
            if (callBack != null)
                callBack(result.Body);
            // LoadEvent runs after callBack and only on success, so a failed fetch leaves
            // EventData and the loaded events unchanged.
            GameSingleInstance.GetInstance().eventManager.LoadEvent();
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }

    public static void CompleteEventAction(string responseJson,List<object> sendParams,HttpHelper.ProcessDelegate2 callBack)
    {
        EventCompleteResponse result = JsonHelper.DeserializeJsonSingle<EventCompleteResponse>(responseJson);
        if (result.Success)
        {
            // callBack gets the int Body of the completion reply; nothing is stored locally.
            if(callBack != null)
                callBack(result.Body);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.Message))
                AlertHelper.ShowFloatAlert(result.Message);
        }
    }
}
