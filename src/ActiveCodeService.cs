/*
 * Redeems an activation code: CtosAction queues the method number and code on the shared
 * HttpHelper, but only the Reward method is sent, with RewardAction as its reply handler. On
 * success RewardAction alerts the player, passes the reply body to the caller's callback, and then
 * passes the same body to SyncRewardInfo.UpdateMoneyGold.
 */
using UnityEngine;

public class ActiveCodeService : MonoBehaviour
{
    public static void CtosAction(int method, string code = "", HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("activeCodeHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(code);

        // Any other method value adds both parameters but never calls Send.
        switch (method)
        {
            case (int)ActiveCodeMethodType.Reward:
                HttpHelper.Instance.Send(RewardAction, callBack);
                break;
        }
    }

    private static void RewardAction(string responseJson, System.Collections.Generic.List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        TaskService.TaskRewardResponse o = JsonHelper.DeserializeJsonSingle<TaskService.TaskRewardResponse>(responseJson);
        if (o.Success)
        {
            AlertHelper.ShowFloatAlert("激活码奖励领取成功！");
            if (callBack != null)
            {
                callBack(o.Body);
            }

            SyncRewardInfo.UpdateMoneyGold(o.Body);
         }
        else
        {
            if (!string.IsNullOrEmpty(o.Message))
            {
                AlertHelper.ShowFloatAlert(o.Message);
            }
        }
    }
}
