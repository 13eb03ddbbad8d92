using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 上传图片
/// Posts an image to GlobalVariable.UploadImageUrl as a form with the fields type, code and image
/// (the bytes in Base64). The reply text is the address the image is stored under.
/// </summary>
public class UploadImage : MonoBehaviour
{
    public static UploadImage Instance;
    private WWWForm form;

    /// <summary>
    /// 创建UploadImage单例; a live instance is reused.
    /// </summary>
    public static UploadImage CreateSingleton()
    {
        if (Instance != null)
        {
            return Instance;
        }
        GameObject go = new GameObject();
        DontDestroyOnLoad(go);
        go.name = "UploadImage";
        Instance = go.AddComponent<UploadImage>();
        return Instance;
    }

    /// <summary>
    /// 创建上传请求
    /// </summary>
    public void CreateHttp()
    {
        form = new WWWForm();
    }

    public void AddType(int type)
    {
        form.AddField("type", type.ToString());
    }

    public void AddCode(string code)
    {
        form.AddField("code", code);
    }

    public void AddImage(byte[] image)
    {
        form.AddField("image", Convert.ToBase64String(image));
    }

    /// <summary>
    /// callBack gets the stored image's address, or null when the upload fails.
    /// </summary>
    public void Send(HttpHelper.ProcessDelegate2 callBack)
    {
        StartCoroutine(Upload(form, callBack));
    }

    private IEnumerator Upload(WWWForm uploadForm, HttpHelper.ProcessDelegate2 callBack)
    {
        WWW w = new WWW(GlobalVariable.UploadImageUrl, uploadForm);
        yield return w;
        if (w.error == null && !string.IsNullOrEmpty(w.text))
        {
            callBack(w.text);
        }
        else
        {
            Debug.Log("上传图片失败:" + w.error);
            callBack(null);
        }
    }
}
