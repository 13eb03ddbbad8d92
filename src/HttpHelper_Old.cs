/*
 * Builds and sends API form POSTs through a MonoBehaviour. CreateSingleton creates the shared
 * header table and adds an HttpHelper component, not this class, so Instance refers to an
 * HttpHelper. The call order is CreateHttp, then AddParameter for each value, then Send. The Say
 * coroutine Base64-encodes the action name, the parameters and the headers into JSON arrays, posts
 * them to GlobalVariable.ApiUrl plus the action name, and passes the reply text to process.
 * Decompress inflates Base64 zlib data, and CopyStream moves bytes between streams.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Authentication;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.IO.Compression;
using zlib;
using System.Net.Sockets;
using UnityEngine;
using System.Collections;

/// <summary>
/// http请求
/// </summary>
public class HttpHelper_Old : MonoBehaviour
{
    
    private string _actionName;
    private List<object> _parameters;
    /// <summary>
    /// Shared by all instances and created in CreateSingleton; SetHeaders fails with a
    /// NullReferenceException before that.
    /// </summary>
    private static Dictionary<string, string> _headers;
    public delegate void ProcessDelegate(string responseJson, List<object> sendparams = null, ProcessDelegate2 callBack=null);
    public delegate void ProcessDelegate2(object data = null);
    public static HttpHelper Instance;
    public static int PlayerId; // 全局玩家ID
    public static string GameCode = string.Empty;
    /// <summary>
    /// Stored by Send so SendAlign can start the same request again.
    /// </summary>
    private ProcessDelegate lastProcess;
    private ProcessDelegate2 lastCallBack;

    /// <summary>
    /// 创建HttpHelper单例
    /// </summary>
    /// <returns></returns>
    public static HttpHelper CreateSingleton()
    {
        GameObject go = new GameObject();
        DontDestroyOnLoad(go);
        go.name = "HttpHelper";
        // The component added is HttpHelper, so this method returns and stores an HttpHelper
        // instance.
        go.AddComponent<HttpHelper>();
        HttpHelper http = go.GetComponent<HttpHelper>();
        Instance = http;
        _headers = new Dictionary<string, string>();
        return http;
    }

    /// <summary>
    /// 创建http请求监听
    /// </summary>
    /// <param name="actionName"></param>
    public void CreateHttp(string actionName)
    {
        Debug.Log("create action:" + actionName);
        _actionName = actionName;
        // Each action starts with an empty parameter list.
        _parameters = new List<object>();
    }

    /// <summary>
    /// http传输的参数
    /// </summary>
    /// <param name="obj"></param>
    public void AddParameter(object obj)
    {
        _parameters.Add(obj);
    }

    /// <summary>
    /// 添加http header
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetHeaders(string key, string value)
    {
        // An existing key is overwritten rather than added a second time.
        if (_headers.ContainsKey(key))
        {
            _headers[key] = value;
        }
        else
        {
            _headers.Add(key, value);
        }

    }

    /// <summary>
    /// http监听 
    /// </summary>
    /// <param name="process"></param>
    public void Send(ProcessDelegate process, ProcessDelegate2 callBack = null)
    {
        lastProcess = process;
        lastCallBack = callBack;
        StartCoroutine(Say(process,callBack));
    }

    /// <summary>
    /// 重新发送
    /// </summary>
    public void SendAlign()
    {
        // The dialog is closed first, and then whatever action and parameters are currently set
        // are posted again.
        AlertHelper.CloseAlert();
        StartCoroutine(Say(lastProcess, lastCallBack));
    }
    

    private IEnumerator Say(ProcessDelegate process, ProcessDelegate2 callBack)
    {
        // Requests named "versionHandler" are sent without the loading indicator.
        if (_actionName != "versionHandler")
        {
            AlertHelper.ShowLoading();
        }
        System.DateTime start = System.DateTime.Now;
        List<object> paramList = new List<object>();
        List<object> headerList = new List<object>();
        string enStr = _actionName;
        // Element 0 of the parameter array is always the encoded action name.
        paramList.Add(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(_actionName)));
        string imageStr = string.Empty;
        foreach (object param in _parameters)
        {
            // Byte arrays are Base64-encoded directly and also copied into the "image" form field;
            // the last array wins there.
            if (param is byte[])
            {
                imageStr = Convert.ToBase64String(param as byte[]);
                paramList.Add(imageStr);
            }
            else if (param == null)
            {
                // Null keeps its position in the array as an encoded empty value.
                paramList.Add(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Empty)));
            }
            else
            {
                paramList.Add(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(param.ToString())));
            }

            if (param != null)
            {
                enStr += param.ToString();
            }
        }

        // GameCode is written into the header table on every request, so its current value is
        // always sent.
        SetHeaders("GameCode", GameCode);
        foreach (var header in _headers)
        {
            // Key and value are appended as a pair, giving an array of even length.
            headerList.Add(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(header.Key)));
            headerList.Add(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(header.Value)));
        }
        
        string ps = JsonHelper.ToJson(paramList);
        string hs = JsonHelper.ToJson(headerList);
        WWWForm form = new WWWForm();
        form.AddField("header", hs);
        form.AddField("parameters", ps);
        form.AddField("image", imageStr);
        print(GlobalVariable.ApiUrl + _actionName);
        WWW w = new WWW(GlobalVariable.ApiUrl + _actionName, form);
        while (!w.isDone)
        {
            // The coroutine waits here until the download is done, so the loop body executes once.
            yield return w;
            if (w.error != null)
            {
                Debug.Log("错误:" + w.error);
                AlertHelper.ShowAlert("网络连接失败，无法连接服务器");
            }
            else
            {
                // process receives whatever list _parameters holds when the reply arrives, read
                // from the field at that moment.
                process(w.text, _parameters, callBack);
                System.DateTime end = System.DateTime.Now;
                print("请求"+_actionName +"耗时：" + (end-start).TotalMilliseconds);
                AlertHelper.CloseLoading();
            }
        }
    } 

    /// <summary>
    /// Turns the input string into bytes from Base64 and inflates them with zlib in 4096-byte reads,
    /// growing the output array on every read.
    /// </summary>
    public static string Decompress(string input)
    {
        Debug.Log(input);
        string decompressed = string.Empty;
        byte[] inputbuffer = Convert.FromBase64String(input);
        using (Stream inputStream = new MemoryStream(inputbuffer))
        {
            byte[] outputBuffer = new byte[0];

            ZInputStream outZStream = new ZInputStream(inputStream);
            int totalLength = 0;
            byte[] buffer = new byte[4096];

            while (true)
            {
                // Reads up to 4096 inflated bytes; the loop ends when Read returns 0 or less.
                int length = outZStream.Read(buffer, 0, buffer.Length);
                if (length > 0)
                {
                    totalLength += length;
                    // Each chunk makes a new array sized to the old length plus this chunk, with
                    // the old bytes copied first.
                    byte[] outBuffer = new byte[outputBuffer.LongLength + length];
                    outputBuffer.CopyTo(outBuffer, 0);
                    Array.Copy(buffer, 0, outBuffer, outputBuffer.LongLength, length);
                    outputBuffer = outBuffer;
                }
                else
                {
                    break;
                }
            }
            // The result is decoded as UTF-8.
            decompressed = System.Text.Encoding.UTF8.GetString(outputBuffer);

        }
        return decompressed;
    }

    public static void CopyStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[2000];
        int len;
        // Each Read of up to 2000 bytes is written out at once; Flush runs after the input is
        // exhausted.
        while ((len = input.Read(buffer, 0, 2000)) > 0)
        {
            output.Write(buffer, 0, len);
        }
        output.Flush();
    }
}
