/*
 * Sends the background music and sound effect settings to sysconfigHandler and reports success to
 * the callback with null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SysConfigService : MonoBehaviour
{
		/// <summary>
		/// Only method 1 is sent, with the two music values following it in that order.
		/// </summary>
		public static void CtosAction (int method, int musicBack, int musicEffect, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("sysconfigHandler");
				HttpHelper.Instance.AddParameter (method);
				HttpHelper.Instance.AddParameter (musicBack);
				HttpHelper.Instance.AddParameter (musicEffect);
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (SysConfigService.SetMusicAction), callBack);
						break;
				}
		}

		/// <summary>
		/// A failed reply shows the server message as an alert when one is present; otherwise
		/// nothing happens.
		/// </summary>
		public static void SetMusicAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				ResultModel result = JsonHelper.DeserializeJsonSingle<ResultModel> (responseJson);
				if (result.Success) {
						if (callBack != null) {
								callBack (null);
						}
				} else if (!string.IsNullOrEmpty (result.Message)) {
						AlertHelper.ShowFloatAlert (result.Message);
						return;
				}
		}
}
