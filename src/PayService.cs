/*
 * Sends payment requests to payHandler with a method, a type and a log id, and routes the replies.
 * Method 1 returns a string body to the callback, and method 2 updates the owner's gold and money
 * after a gold purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayService : MonoBehaviour
{
		public class PayInfoResponse : ResultModel
		{
				public string Body {
						get;
						set;
				}
		}

		public class BuyGoldResponse : ResultModel
		{
				public int Body {
						get;
						set;
				}
		}

		/// <summary>
		/// The three values are always sent in this order; methods other than 1 and 2 are built but
		/// not sent.
		/// </summary>
		public static void CtosAction (int method, int type, int logId, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("payHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (type);
				HttpHelper.Instance.AddParameter (logId);
				

				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (GetInfoAction), callBack);
						break;

				case 2:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (GetGoldAction), callBack);
						break;
				}
		}

		/// <summary>
		/// Logs and forwards the string body on success; a failed reply is ignored without an
		/// alert.
		/// </summary>
		public static void GetInfoAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				PayInfoResponse payInfoResponse = JsonHelper.DeserializeJsonSingle<PayInfoResponse> (responseJson);
				if (payInfoResponse.Success) {
						
						print (payInfoResponse.Body);
						if (callBack != null)
								callBack (payInfoResponse.Body);
				}
		}

		/// <summary>
		/// On success Body becomes PlayerGold and the reply's Code becomes PlayerMoney. For
		/// example, Body 500 and Code 20 set gold to 500 and money to 20, and the callback then
		/// receives 500.
		/// </summary>
		public static void GetGoldAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				PayService.BuyGoldResponse buyGoldResponse = JsonHelper.DeserializeJsonSingle<PayService.BuyGoldResponse> (responseJson);
				if (buyGoldResponse.Success) {
						print (buyGoldResponse.Body + "," + buyGoldResponse.Code);
						UserData.Instance ().OwnerInfo.Player.PlayerGold = buyGoldResponse.Body;
						UserData.Instance ().OwnerInfo.Player.PlayerMoney = buyGoldResponse.Code;
						AlertHelper.ShowFloatAlert ("购买金币成功");
						if (callBack != null)
								callBack (buyGoldResponse.Body);
				} else if (!string.IsNullOrEmpty (buyGoldResponse.Message)) {
						AlertHelper.ShowFloatAlert (buyGoldResponse.Message);
						return;
				}
		}
}
