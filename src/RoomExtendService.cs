/*
 * Sends a room-extension request for an area id to roomExtendHandler and passes the plain
 * ResultModel reply to the callback on success.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomExtendService : MonoBehaviour
{

		public static void CtosAction (int method, int areaid, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("roomExtendHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (areaid);
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (RoomExtendService.getRoomExtenAction), callBack);
						break;
				}
		}

		/// <summary>
		/// Logs Success or fail, then logs the server message in both cases; unlike most handlers
		/// here, it shows no alert on failure.
		/// </summary>
		private static void getRoomExtenAction (string responseJson, List<object> sendParams, HttpHelper.ProcessDelegate2 callBack)
		{
				ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel> (responseJson);
				if (result.Success) {
						MonoBehaviour.print ("Success");
						if (callBack != null) {
								callBack (result);
						}
				} else {
						MonoBehaviour.print ("fail");
				}
				MonoBehaviour.print (result.Message);
		}
}
