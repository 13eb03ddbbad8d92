/*
 * Asks the "versionHandler" endpoint for platform version data, always sending method 1 and the
 * given pcode. On success the callback gets the PlatformInfo from Body; on failure nothing is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionService : MonoBehaviour
{
    public class VersionResponse : ResultModel
    {
        public PlatformInfo Body { get; set; }
    }

    public static void CtosAction(string pcode, HttpHelper.ProcessDelegate2 callBack = null)
    {
        HttpHelper.Instance.CreateHttp("versionHandler");  //version
        HttpHelper.Instance.AddParameter(1);
        HttpHelper.Instance.AddParameter(pcode);
        HttpHelper.Instance.Send(GetVersionAction, callBack);
    }

    public static void GetVersionAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        VersionResponse response = JsonHelper.DeserializeJsonSingle<VersionResponse>(responseJson);
        if (response.Success)
        {
            if (callBack != null)
                callBack(response.Body);
        }
    }

   

    
}
