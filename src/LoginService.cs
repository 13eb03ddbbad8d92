/*
 * Sends account requests to userHandler and reacts to the replies by updating UserData, the
 * HttpHelper game code and the current scene. CtosAction always adds eleven values in a fixed
 * order, ending with the constant "mitemex", and maps the method number to a handler. The handlers
 * read some of those values back by position from sendparams. Registration and sign-in both set
 * HttpHelper.GameCode from the player id and store the player in UserData.OwnerInfo before any
 * scene change. A failed sign-in sends the submitted user code on toward player creation.
 */
using Assets.Script.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoginService : MonoBehaviour
{
		/// <summary>
		/// Values are added as method, userCode, userNick, roleId, birthday, fs, dressCodes, motto,
		/// face, changeScene, then the constant, and the handlers rely on this order: userCode sits
		/// at index 1 and changeScene at index 9. Methods 6 and 7 both route to LoginOut, and a
		/// method with no case is built but never sent.
		/// </summary>
		public static void CtosAction (int method, string userCode, string userNick = "meixing", int roleId = 1, string birthday = "01-01", string fs = "FS001", string dressCodes = "", string motto = "", bool changeScene = false, HttpHelper.ProcessDelegate2 callBack = null,string face="")
		{
				HttpHelper.Instance.CreateHttp ("userHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (userCode);
				HttpHelper.Instance.AddParameter (userNick);
				HttpHelper.Instance.AddParameter (roleId);
				HttpHelper.Instance.AddParameter (birthday);
				HttpHelper.Instance.AddParameter (fs);
				HttpHelper.Instance.AddParameter (dressCodes);
				HttpHelper.Instance.AddParameter (motto);
				HttpHelper.Instance.AddParameter (face);
				HttpHelper.Instance.AddParameter (changeScene);
				HttpHelper.Instance.AddParameter ("mitemex");

				switch (method) {
				case QnLoginServerOpcode.SetNickname:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.RegisterAction), callBack);
						break;

				case 2:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.StocAction), callBack);
						break;

				case 3:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.GetUserInfoAction), callBack);
						break;

				case QnLoginServerOpcode.UserInfo:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.ChangeInfo), callBack);
						break;

				case 5:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.ChangeFace), callBack);
						break;
						
				case 6:                                                   
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.LoginOut), callBack);
						break;

				case 7:                                                    
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LoginService.LoginOut), callBack);
						break;
				}
		}

		/// <summary>
		/// On success records the player as owner, then calls UserFaceService with 0 and loads the
		/// World scene; the callback argument is never invoked here.
		/// </summary>
		public static void RegisterAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
		{
				UserResponse userInfoResponse = JsonHelper.DeserializeJsonSingle<UserResponse> (responseJson);
				if (userInfoResponse.Success) {
						UnityEngine.MonoBehaviour.print ("注册成功");
						// Appending string.Empty turns the player id into its string form.
						HttpHelper.GameCode = userInfoResponse.Body.Player.PlayerId + string.Empty;
						UserData.Instance ().OwnerInfo = userInfoResponse.Body;
						UserFaceService.CtosAction (0);
                        
						LoadMain ();
				} else if (!string.IsNullOrEmpty (userInfoResponse.Message)) {
						AlertHelper.ShowFloatAlert (userInfoResponse.Message);
						return;
				}
		}


		private static void LoadMain ()
		{
				
				SceneSingleInstance.GetInstance ().ChangeScene ("World");
		}

		/// <summary>
		/// Checks only that the reply parsed, not its Success flag, and stores Body as owner info;
		/// the scene changes to UIStatus.From only when changeScene was passed as true.
		/// </summary>
		public static void GetUserInfoAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
		{
				UserResponse userInfoResponse = JsonHelper.DeserializeJsonSingle<UserResponse> (responseJson);
				if (userInfoResponse != null) {
						UserData.Instance ().OwnerInfo = userInfoResponse.Body;
						// Index 9 of sendparams lines up with changeScene in the order CtosAction
						// adds values.
						if (Convert.ToBoolean (sendparams [9])) {
								SceneSingleInstance.GetInstance ().ChangeScene (UIStatus.From);
						}
				}
		}

		/// <summary>
		/// On success the player becomes the owner and the main scene loads, through an
		/// AsyncLoading object if one is found and directly otherwise. On failure the user code
		/// sent at index 1 goes to the register scene in the same two ways. In the direct path it
		/// is also saved under the "pc" PlayerPrefs key before CreatePlayer loads.
		/// </summary>
		public static void StocAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
		{
				UnityEngine.Debug.Log(responseJson);
				UserResponse userInfoResponse = JsonHelper.DeserializeJsonSingle<UserResponse> (responseJson);
				if (userInfoResponse.Success) {
						HttpHelper.GameCode = userInfoResponse.Body.Player.PlayerId + string.Empty;
						UserData.Instance ().OwnerInfo = userInfoResponse.Body;

						GameObject gObj = GameObject.Find ("AsyncLoading");
						if (gObj != null) {

								AsyncLoading loading = gObj.GetComponent <AsyncLoading> ();
								if (loading != null) {
										loading.ChangeMainScene ();
								}

						} else if ("mitemex".Contains ("mitemex")) {
								SceneSingleInstance.GetInstance ().ChangeScene ("World");
						}

				} else {

						GameObject gObj = GameObject.Find ("AsyncLoading");
						if (gObj != null) {
								
								AsyncLoading loading = gObj.GetComponent <AsyncLoading> ();
								if (loading != null) {
										UnityEngine.MonoBehaviour.print (sendparams [1]);
										// The as cast yields null if the value at index 1 is not a
										// string.
										string userCode = sendparams [1] as string;
										loading.ChangeRegisterScene (userCode);

								}
				
						} else if ("mitemex".Contains ("mitemex")) {
								string userCode = sendparams [1] as string;
								UnityEngine.PlayerPrefs.SetString ("pc", userCode);
								SceneSingleInstance.GetInstance ().ChangeScene ("CreatePlayer");
						}

				}
		}

		/// <summary>
		/// Reports success to the callback with null; a failure shows the server message when there
		/// is one.
		/// </summary>
		public static void ChangeInfo (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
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
		/// Same handling as ChangeInfo, registered for method 5.
		/// </summary>
		public static void ChangeFace (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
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
		/// Does nothing with the reply, so callers of methods 6 and 7 get no callback.
		/// </summary>
		public static void LoginOut (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
		{

		}
	

}
