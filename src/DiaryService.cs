/*
 * Sends diary and comment requests to "diaryHandler" and routes each reply to the handler for its
 * method. CtosAction adds the same seven parameters in the same order for every method, so unused
 * ones are sent as their defaults (0 or an empty string). Image is added last, even though it
 * comes after callBack in the argument list. Each handler deserializes the reply into a
 * ResultModel-derived type and, on success, calls callBack with the typed Body or with null. On
 * failure most handlers show the server message; the three diary-fetch handlers other than
 * GetDiaryDetialAction instead call callBack with null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class DiaryService : MonoBehaviour
{
    /// <summary>
    /// Pageindex and pagesize are sent for every method. CallBack is not sent; it is only handed on
    /// to the chosen reply handler.
    /// </summary>
    public static void CtosAction(int method, int diaryid = 0, string content = "", int type = 0, int pageindex = 0, int pagesize = 0, HttpHelper.ProcessDelegate2 callBack = null, string image = "")
    {
        HttpHelper.Instance.CreateHttp("diaryHandler");
        HttpHelper.Instance.AddParameter(method);
        HttpHelper.Instance.AddParameter(diaryid);
        HttpHelper.Instance.AddParameter(content);
        HttpHelper.Instance.AddParameter(type);
        HttpHelper.Instance.AddParameter(pageindex);
        HttpHelper.Instance.AddParameter(pagesize);
        HttpHelper.Instance.AddParameter(image);
        // A method with no matching case builds the request but sends nothing.
        switch (method)
        {
            case (int)DiaryMethodType.DiaryPublish:
                HttpHelper.Instance.Send(DiaryPublishAction, callBack);
                break;
            case (int)DiaryMethodType.CommentPublish:
                HttpHelper.Instance.Send(CommentPublishAction, callBack);
                break;
            case (int)DiaryMethodType.GetDiaryDetial:
                HttpHelper.Instance.Send(GetDiaryDetialAction, callBack);
                break;
            case (int)DiaryMethodType.GetNextDiaryDetial:
                HttpHelper.Instance.Send(GetNextDiaryDetialAction, callBack);
                break;
            case (int)DiaryMethodType.GetComment:
                HttpHelper.Instance.Send(GetCommentAction, callBack);
                break;
            case (int)DiaryMethodType.GetFriendDiary:
                HttpHelper.Instance.Send(GetFriendDiaryAction, callBack);
                break;
            case (int)DiaryMethodType.Zab:
                HttpHelper.Instance.Send(ZabAction, callBack);
                break;
            case (int)DiaryMethodType.DeleteDiary:
                HttpHelper.Instance.Send(DeleteDiaryAction, callBack);
                break;
            case (int)DiaryMethodType.DeleteComment:
                HttpHelper.Instance.Send(DeleteCommentAction, callBack);
                break;
            case (int)DiaryMethodType.GetNextFriendDiaryDetial:
                HttpHelper.Instance.Send(GetNextFriendDiaryDetialAction, callBack);
                break;
        }
    }

    /// <summary>
    /// On success callBack gets null, so the caller learns only that publishing worked. On failure
    /// callBack is not called.
    /// </summary>
    private static void DiaryPublishAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);

        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// On success the single CommentInfo from the reply is passed to callBack.
    /// </summary>
    private static void CommentPublishAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        CommendResponse resultModel = JsonHelper.DeserializeJsonSingle<CommendResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// The reply is read as SendHelpResponse, so callBack gets one DiaryInfo. On failure only the
    /// alert appears and the caller is not called.
    /// </summary>
    private static void GetDiaryDetialAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        SendHelpResponse resultModel = JsonHelper.DeserializeJsonSingle<SendHelpResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// Unlike GetDiaryDetialAction, a failure here calls callBack with null and shows no alert. The
    /// callback must therefore accept a null argument.
    /// </summary>
    private static void GetNextDiaryDetialAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        SendHelpResponse resultModel = JsonHelper.DeserializeJsonSingle<SendHelpResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
    }

    /// <summary>
    /// Handled the same way as GetNextDiaryDetialAction: a DiaryInfo on success, null on failure,
    /// and no alert.
    /// </summary>
    private static void GetNextFriendDiaryDetialAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        SendHelpResponse resultModel = JsonHelper.DeserializeJsonSingle<SendHelpResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
    }

    /// <summary>
    /// On success the whole List&lt;CommentInfo&gt; is passed on. A failed reply neither shows an
    /// alert nor calls callBack, so the caller gets no signal at all.
    /// </summary>
    private static void GetCommentAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        CommendsResponse resultModel = JsonHelper.DeserializeJsonSingle<CommendsResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
    }

    /// <summary>
    /// Follows the same null-on-failure rule as the "next" handlers. The reply is a single
    /// DiaryInfo, not a list.
    /// </summary>
    private static void GetFriendDiaryAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        SendHelpResponse resultModel = JsonHelper.DeserializeJsonSingle<SendHelpResponse>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(resultModel.Body);
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
    }

    /// <summary>
    /// On success callBack gets null; on failure the server message is shown instead.
    /// </summary>
    private static void ZabAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// Same shape as ZabAction: null to callBack on success and an alert on failure.
    /// </summary>
    private static void DeleteDiaryAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        if (resultModel.Success)
        {
            if (callBack != null)
            {
                callBack(null);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    private static void DeleteCommentAction(string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack)
    {
        ResultModel resultModel = JsonHelper.DeserializeJsonSingle<ResultModel>(responseJson);
        // Nothing runs on success, so this handler never invokes callBack.
        if (resultModel.Success)
        {
        }
        else
        {
            if (!string.IsNullOrEmpty(resultModel.Message))
            {
                AlertHelper.ShowFloatAlert(resultModel.Message);
            }
        }
    }

    /// <summary>
    /// SendHelpResponse carries one DiaryInfo and is the reply type for all four diary-fetch
    /// handlers.
    /// </summary>
    public class SendHelpResponse : ResultModel
    {
        public DiaryInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    public class CommendResponse : ResultModel
    {
        public CommentInfo Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }

    /// <summary>
    /// Differs from CommendResponse only by carrying a list; GetCommentAction uses it.
    /// </summary>
    public class CommendsResponse : ResultModel
    {
        public List<CommentInfo> Body { get; set; }
        public ResultModel LinkBody { get; set; }
    }
}
