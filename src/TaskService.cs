/*
 * Sends task requests to taskHandler with a method number and a task code, and routes replies to
 * three handlers. Method 1 returns the whole TaskListResponse to the callback, so its LinkBody
 * string stays available. Methods 2 and 3 parse a list of RewardInfo, pass it to the callback and
 * then hand it to SyncRewardInfo.UpdateMoneyGold. SuccessService also uses the reward response
 * type.
 */
using Assets.Script.Model;
using System.Collections.Generic;
using UnityEngine;

public class TaskService : MonoBehaviour
{
		/// <summary>
		/// Reply to method 1: a list of Success with a string in LinkBody.Body.
		/// </summary>
		public class TaskListResponse : ResultModel
		{
				public List<Success> Body {
						get;
						set;
				}

				public TaskService.SuccessLinkBody LinkBody {
						get;
						set;
				}
		}

		public class SuccessLinkBody : ResultModel
		{
				public string Body {
						get;
						set;
				}
		}

		/// <summary>
		/// List of RewardInfo, shared by task and achievement reward replies.
		/// </summary>
		public class TaskRewardResponse : ResultModel
		{
				public List<RewardInfo> Body {
						get;
						set;
				}

				public ResultModel LinkBody {
						get;
						set;
				}
		}

		public static void CtosAction (int method, string taskcode = "", HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("taskHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (taskcode);
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (TaskService.GetTaskAction), callBack);
						break;
				case 2:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(TaskService.RewardAction), callBack);
					break;
				case 3:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(TaskService.RewardStarAction), callBack);
					break;
				}
		}

		/// <summary>
		/// Passes the whole response rather than only Body, so the callback can read LinkBody too.
		/// </summary>
		public static void GetTaskAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				TaskService.TaskListResponse taskListResponse = JsonHelper.DeserializeJsonSingle<TaskService.TaskListResponse> (responseJson);
				if (taskListResponse.Success) {
						if (callBack != null) {
								callBack (taskListResponse);
						}
				} else if (!string.IsNullOrEmpty (taskListResponse.Message)) {
						AlertHelper.ShowFloatAlert (taskListResponse.Message);
						return;
				}
		}

		/// <summary>
		/// Handler for method 2; a failure with an empty message shows nothing.
		/// </summary>
		public static void RewardAction (string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
		{
				TaskService.TaskRewardResponse taskRewardResponse = JsonHelper.DeserializeJsonSingle<TaskService.TaskRewardResponse> (responseJson);
				if (taskRewardResponse.Success) {
						if (callBack != null) {
								callBack (taskRewardResponse.Body);
						}
						SyncRewardInfo.UpdateMoneyGold (taskRewardResponse.Body);
				} else if (!string.IsNullOrEmpty (taskRewardResponse.Message)) {
						AlertHelper.ShowFloatAlert (taskRewardResponse.Message);
						return;
				}
		}

		/// <summary>
		/// As RewardAction, the callback runs first, then gold and money are synced from the reward list.
		/// </summary>
		public static void RewardStarAction (string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
		{
				TaskService.TaskRewardResponse taskRewardResponse = JsonHelper.DeserializeJsonSingle<TaskService.TaskRewardResponse> (responseJson);
				if (taskRewardResponse.Success) {
					// This fixed success alert, shown before the callback, is the one step
					// RewardAction lacks.
					AlertHelper.ShowFloatAlert ("星级奖励领取成功");
						if (callBack != null) {
							callBack (taskRewardResponse.Body);
						}
						SyncRewardInfo.UpdateMoneyGold (taskRewardResponse.Body);
				} else if (!string.IsNullOrEmpty (taskRewardResponse.Message)) {
						AlertHelper.ShowFloatAlert (taskRewardResponse.Message);
						return;
				}
		}
}
