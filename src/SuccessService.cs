/*
 * Sends achievement requests to successHandler and hands typed replies to the callback. CtosAction
 * always adds a method, a success code and a level, then picks one of four handlers. Method 1
 * returns a list of Success, method 2 a list of SuccessReward and method 4 an integer. Method 3
 * parses a TaskService reward response and passes its reward list to
 * SyncRewardInfo.UpdateMoneyGold. On failure each handler shows the server message when it is not
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class SuccessService : MonoBehaviour
{
		/// <summary>
		/// Reply for method 1; its list of Success goes to the callback unchanged.
		/// </summary>
		public class SuccessListResponse : ResultModel
		{
				public List<Success> Body {
						get;
						set;
				}

				public ResultModel LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply for method 2; its list of SuccessReward goes to the callback.
		/// </summary>
		public class SuccessRewardResponse : ResultModel
		{
				public List<SuccessReward> Body {
						get;
						set;
				}

				public ResultModel LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply for method 4, whose integer Body goes to the callback as a boxed int.
		/// </summary>
		public class EnableRewardResponse : ResultModel
		{
				public int Body {
						get;
						set;
				}
				
				public ResultModel LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Methods outside 1 to 4 build the request without sending it.
		/// </summary>
		public static void CtosAction (int method, string successcode = "", int level = 0, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("successHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (successcode);
				HttpHelper.Instance.AddParameter (level);
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (SuccessService.GetSuccessAction), callBack);
						break;

				case 2:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(SuccessService.LookRewardAction), callBack);
					break;

				case 3:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(SuccessService.RewardAction), callBack);
					break;

				case 4:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(SuccessService.EnableRewardAction), callBack);
					break;
				}
		}

		public static void GetSuccessAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				SuccessListResponse successListResponse = JsonHelper.DeserializeJsonSingle<SuccessListResponse> (responseJson);
				if (successListResponse.Success) {
						if (callBack != null) {
								callBack (successListResponse.Body);
						}
				} else if (!string.IsNullOrEmpty (successListResponse.Message)) {
						AlertHelper.ShowFloatAlert (successListResponse.Message);
						return;
				}
		}

		public static void EnableRewardAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				EnableRewardResponse response = JsonHelper.DeserializeJsonSingle<EnableRewardResponse> (responseJson);
				if (response.Success) {
						if (callBack != null) {
								callBack (response.Body);
						}
				} else if (!string.IsNullOrEmpty (response.Message)) {
						AlertHelper.ShowFloatAlert (response.Message);
						return;
				}
		}

		public static void LookRewardAction (string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
		{
				SuccessRewardResponse successRewardResponse = JsonHelper.DeserializeJsonSingle<SuccessRewardResponse> (responseJson);
				if (successRewardResponse.Success) {
						if (callBack != null) {
								callBack (successRewardResponse.Body);
						}
				} else if (!string.IsNullOrEmpty (successRewardResponse.Message)) {
						AlertHelper.ShowFloatAlert (successRewardResponse.Message);
						return;
				}
		}

		
		/// <summary>
		/// Reuses TaskService's reward response type. The callback receives Code rather than the
		/// reward list, and it runs before SyncRewardInfo.UpdateMoneyGold is given the list in
		/// Body.
		/// </summary>
		public static void RewardAction (string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
		{
				TaskService.TaskRewardResponse taskRewardResponse = JsonHelper.DeserializeJsonSingle<TaskService.TaskRewardResponse> (responseJson);
				if (taskRewardResponse.Success) {
						if (callBack != null) {
								callBack (taskRewardResponse.Code);
						}
						SyncRewardInfo.UpdateMoneyGold (taskRewardResponse.Body);
				} else if (!string.IsNullOrEmpty (taskRewardResponse.Message)) {
						AlertHelper.ShowFloatAlert (taskRewardResponse.Message);
						return;
				}
		}
}
