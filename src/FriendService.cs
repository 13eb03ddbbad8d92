/*
 * Sends friend-related requests to the friendHandler endpoint through the shared HttpHelper
 * instance and turns each JSON reply into a typed response. CtosAction builds the request by
 * adding its seven arguments in a fixed order, then picks a reply handler by the method number.
 * HttpHelper later calls that handler with the raw JSON, the sent parameters and the caller's
 * callback. Each handler deserializes into one of the nested response types; on success it either
 * stores the result in UserData or hands the body to the callback. On failure the server message
 * is shown as a floating alert when it is not empty.
 */
using Assets.Script.Model;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Every member is static or a nested type, so callers use it without an instance.
/// </summary>
public class FriendService : MonoBehaviour
{
		/// <summary>
		/// Reply to a help request; SendHelpAction reads only Success and Message, while Body and
		/// LinkBody are just filled by deserialization.
		/// </summary>
		public class SendHelpResponse : ResultModel
		{
				public Player Body {
						get;
						set;
				}

				public ResultModel LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply to a friend-list query, where Body is one page of players and LinkBody carries the
		/// total count in its own Body.
		/// </summary>
		public class FriendsResponse : ResultModel
		{
				public List<Player> Body {
						get;
						set;
				}

				public FriendService.FriendsLinkBody LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Wraps the total count for FriendsResponse; for example, a reply whose LinkBody.Body is
		/// 42 becomes FriendInfo.TotalCount 42.
		/// </summary>
		public class FriendsLinkBody : ResultModel
		{
				public int Body {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply for method 7, whose Body is passed on as a whole FriendInfo.
		/// </summary>
		public class AllFriendsResponse : ResultModel
		{
				public FriendInfo Body {
						get;
						set;
				}

				public ResultModel LinkBody {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply for method 8; the list of PlayerInfo in Body goes straight to the callback.
		/// </summary>
		public class MainSceneResponse : ResultModel
		{
				public List<PlayerInfo> Body {
						get;
						set;
				}
		}

		/// <summary>
		/// Reply for method 9; its Dress list goes straight to the callback.
		/// </summary>
		public class GetDressResponse : ResultModel
		{
				public List<Dress> Body {
						get;
						set;
				}
		}

		/// <summary>
		/// All seven values are added before the switch, so the server receives the same positional
		/// layout whatever the method, with the defaults filling unused positions. A method with no
		/// matching case returns without calling Send, leaving the built request unsent.
		/// </summary>
		public static void CtosAction (int method, int friendid = 0, string nickname = "", int pagesize = 0, int pageindex = 0, int type = 0, int showboth = 0, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("friendHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (friendid);
				HttpHelper.Instance.AddParameter (nickname);
				HttpHelper.Instance.AddParameter (pagesize);
				HttpHelper.Instance.AddParameter (pageindex);
				HttpHelper.Instance.AddParameter (type);
				HttpHelper.Instance.AddParameter (showboth);
				
				// Methods 1 and 2 share GetFriendAction; break and return have the same effect
				// here because nothing follows the switch.
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.GetFriendAction), callBack);
						return;

				case 2:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(FriendService.GetFriendAction), callBack);
					break;

				case 3:
					HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.SendHelpAction), callBack);
						return;

				case 4:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(FriendService.FriendsAction), callBack);
					return;

				// These labels are FriendType constants and must not equal another case label, or
				// the switch will not compile.
				case (int)FriendType.ATT:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.AttentionAction), callBack);
						return;

				case (int)FriendType.CANCEL:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.DelAttentionAction), callBack);
						return;

				case 7:
					HttpHelper.Instance.Send(new HttpHelper.ProcessDelegate(FriendService.AllFriendAction), callBack);
					return;

				case 8:
				HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.MainSceneAction), callBack);
				break;

				case 9:
				HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (FriendService.GetFriendDressAction), callBack);
				break;
				default:
						return;
				}
		}

		/// <summary>
		/// Stores the reply body in UserData.FriendInfo and clears UIStatus.LoadOwner before
		/// invoking the callback with null, so the callback has to read the new data from UserData
		/// rather than from its argument. A failed reply with an empty message does nothing at all.
		/// </summary>
		private static void GetFriendAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				UserResponse userResponse = JsonHelper.DeserializeJsonSingle<UserResponse> (responseJson);
				if (userResponse.Success) {
						UserData.Instance ().FriendInfo = userResponse.Body;
						UIStatus.LoadOwner = false;
						if (callBack != null) {
								callBack (null);
						}
				} else if (!string.IsNullOrEmpty (userResponse.Message)) {
						AlertHelper.ShowFloatAlert (userResponse.Message);
						return;
				}
		}

		/// <summary>
		/// Only reports success: the callback gets null and the reply body is not used.
		/// </summary>
		private static void SendHelpAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				FriendService.SendHelpResponse sendHelpResponse = JsonHelper.DeserializeJsonSingle<FriendService.SendHelpResponse> (responseJson);
				if (sendHelpResponse.Success) {
						if (callBack != null) {
								callBack (null);
						}
				} else if (!string.IsNullOrEmpty (sendHelpResponse.Message)) {
						AlertHelper.ShowFloatAlert (sendHelpResponse.Message);
						return;
				}
		}

		/// <summary>
		/// Passes the page of players and the search's total count (LinkBody) to the callback as a
		/// FriendInfo, as the friend list's replies come.
		/// </summary>
		private static void FriendsAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				FriendService.FriendsResponse friendsResponse = JsonHelper.DeserializeJsonSingle<FriendService.FriendsResponse> (responseJson);
				if (friendsResponse.Success) {
						if (callBack != null) {
								callBack (new FriendInfo { Players = friendsResponse.Body, TotalCount = friendsResponse.LinkBody.Body });
						}
				} else if (!string.IsNullOrEmpty (friendsResponse.Message)) {
						AlertHelper.ShowFloatAlert (friendsResponse.Message);
						return;
				}
		}

		/// <summary>
		/// Logs the raw reply before parsing, then passes null to the callback on success or shows
		/// an alert for a non-empty failure message.
		/// </summary>
		private static void AttentionAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				UnityEngine.MonoBehaviour.print ("FriendsAction:" + responseJson);
				ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
				if (resultModel.Success) {
						if (callBack != null) {
								callBack (null);
						}
				} else if (!string.IsNullOrEmpty (resultModel.Message)) {
						AlertHelper.ShowFloatAlert (resultModel.Message);
						return;
				}
		}

		private static void DelAttentionAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel> (responseJson);
				if (resultModel.Success) {
						if (callBack != null) {
								callBack (null);
						}
				} else if (!string.IsNullOrEmpty (resultModel.Message)) {
						AlertHelper.ShowFloatAlert (resultModel.Message);
						return;
				}
		}

		/// <summary>
		/// Passes the deserialized FriendInfo itself to the callback, unlike GetFriendAction, which
		/// stores its body in UserData.
		/// </summary>
		private static void AllFriendAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				FriendService.AllFriendsResponse allFriendsResponse = JsonHelper.DeserializeJsonSingle<FriendService.AllFriendsResponse> (responseJson);
				if (allFriendsResponse.Success) {
						if (callBack != null) {
								callBack (allFriendsResponse.Body);
						}
				} else if (!string.IsNullOrEmpty (allFriendsResponse.Message)) {
						AlertHelper.ShowFloatAlert (allFriendsResponse.Message);
						return;
				}
		}

		private static void MainSceneAction (string responseJson, List<object> senddparams, HttpHelper.ProcessDelegate2 callBack)
		{
				FriendService.MainSceneResponse mainSceneResponse = JsonHelper.DeserializeJsonSingle<FriendService.MainSceneResponse> (responseJson);
				if (mainSceneResponse.Success) {
						if (callBack != null) {
								callBack (mainSceneResponse.Body);
						}
				} else if (!string.IsNullOrEmpty (mainSceneResponse.Message)) {
						AlertHelper.ShowFloatAlert (mainSceneResponse.Message);
						return;
				}
		}
		/// <summary>
		/// Has no access modifier, so it is private like the other handlers.
		/// </summary>
		static void GetFriendDressAction (string responseJson, List<object> senddparams, HttpHelper.ProcessDelegate2 callBack)
		{
				FriendService.GetDressResponse response = JsonHelper.DeserializeJsonSingle<FriendService.GetDressResponse> (responseJson);
				if (response.Success) {
						if (callBack != null) {
								callBack (response.Body);
						}
				} else if (!string.IsNullOrEmpty (response.Message)) {
						AlertHelper.ShowFloatAlert (response.Message);
						return;
				}
		}
}
