/*
 * Sends building requests to "buildHandler" and applies the replies to shared client state.
 * CtosAction adds the method number and the buildInfo string in that order, then picks one of
 * three reply handlers by method. The list handler replaces the owner's cached build list and
 * clears UIStatus.BuildChange. The recovery handler writes the returned value to the player's gold
 * and refreshes the main view. On failure each of the three handlers only shows the server
 * message, if there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildService : MonoBehaviour
{
    public static void CtosAction(int method, string buildInfo, HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("buildHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(buildInfo);
        // A method other than Stoc, Save or Recovery builds the request but gets no Send call.
        switch (method)
        {
            case (int)BuildMethodType.Stoc:
                HttpHelper.Instance.Send(StocBuildAction, callBack);
                break;
            case (int)BuildMethodType.Save:
                HttpHelper.Instance.Send(SaveBuildAction, callBack);
                break;
            case (int)BuildMethodType.Recovery:
                HttpHelper.Instance.Send(RecoveryBuildAction, callBack);
                break;
        }
    }

    /// <summary>
    /// 保存建筑物信息
    /// </summary>
    public static void SaveBuildAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        // This handler never invokes callBack, whether the save succeeds or fails.
        if (resultModel.Success)
        {
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// 获取建筑物列表
    /// </summary>
    public static void StocBuildAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        BuildListResponse resultModel = JsonHelper.DeserializeJsonSingle<BuildListResponse>(responseJson);
        if (resultModel.Success)
        {
            // The flag is reset and the list replaced before the callback runs. The callback
            // receives null, so it has to read the new list from UserData.
            UIStatus.BuildChange = false;
            UserData.Instance().OwnerInfo.BuildList = resultModel.Body;
            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// 回收建筑物
    /// </summary>
    public static void RecoveryBuildAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        BuildRecoveryResponse resultModel = JsonHelper.DeserializeJsonSingle<BuildRecoveryResponse>(responseJson);
        if (resultModel.Success)
        {
            //更改左边的动态数值
            UserData.Instance().OwnerInfo.Player.PlayerGold = System.Convert.ToInt32(resultModel.Body);
            if (callBack != null)
            {
                callBack(null);
            }

            // The gold display is refreshed through the MainView on the "UI Root" object. If
            // either the object or the component is missing, the refresh is skipped without an
            // error.
            GameObject go = GameObject.Find("UI Root");
            if (go != null)
            {
                MainView mv = go.GetComponent<MainView>();
                if (mv != null)
                {
                    mv.ChangeMoneyGold();
                }
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }
}

/// <summary>
/// Each reply type adds a typed Body and a LinkBody to ResultModel. RecoveryBuildAction writes
/// BuildRecoveryResponse.Body straight into PlayerGold.
/// </summary>
public class BuildListResponse : ResultModel
{
    public List<Build> Body { get; set; }
    public ResultModel LinkBody { get; set; }
}


public class BuildResponse : ResultModel
{
    public BuildInfo Body { get; set; }
    public ResultModel LinkBody { get; set; }
}

public class BuildRecoveryResponse : ResultModel
{
    public int Body { get; set; }
    public ResultModel LinkBody { get; set; }
}
