using System.Collections.Generic;

/// <summary>
/// Thin wrappers over SimpleJson. Any errors from SimpleJson are passed on unchanged.
/// </summary>
public class JsonHelper
{
    /**
     * 对象序列化json字符串
    **/
    public static string ToJson(object o)
    {
        return SimpleJson.SimpleJson.SerializeObject(o);
    }

    /// <summary>
    /// json字符串反序列化为List集合（json字符串为List）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    public static List<T> DeserializeJson<T>(string jsonStr)
    {
        // The JSON text must be an array at the top level, because it is read as a List of T.
        return SimpleJson.SimpleJson.DeserializeObject<List<T>>(jsonStr);
    }

    /// <summary>
    /// json字符串反序列化为对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    public static T DeserializeJsonSingle<T>(string jsonStr)
    {
         return SimpleJson.SimpleJson.DeserializeObject<T>(jsonStr);
    }
    
}
