/*
 * Requests the lead flag from leadHandler and, when the reply succeeds, hands the whole
 * LeadResponse to the callback; only method 1 is sent.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeadService : MonoBehaviour
{
		public static void CtosAction (int method, HttpHelper.ProcessDelegate2 callBack = null)
		{
				HttpHelper.Instance.CreateHttp ("leadHandler");
				HttpHelper.Instance.AddParameter (method);
				switch (method) {
				case 1:
						HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (LeadService.getLeadAction), callBack);
						break;
				}
		}

		/// <summary>
		/// A failed reply is ignored, with no alert and no callback.
		/// </summary>
		private static void getLeadAction (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
		{
				LeadResponse leadResponse = JsonHelper.DeserializeJsonSingle<LeadResponse> (responseJson);
				if (leadResponse.Success) {
						if (callBack != null) {
								callBack (leadResponse);
						}
				}
		}
}
