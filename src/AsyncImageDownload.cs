using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 异步下载网络图片
/// Fetches an image by URL in a coroutine and shows it on a UITexture, sized as each method names.
/// A failed fetch, or a texture destroyed before the image arrives, leaves the texture as it was.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    public static AsyncImageDownload Instance;

    /// <summary>
    /// 创建AsyncImageDownload单例; a live instance is kept, so calling this on every login makes
    /// only one.
    /// </summary>
    public static AsyncImageDownload CreateSingleton()
    {
        if (Instance != null)
        {
            return Instance;
        }
        GameObject go = new GameObject();
        DontDestroyOnLoad(go);
        go.name = "AsyncImageDownload";
        Instance = go.AddComponent<AsyncImageDownload>();
        return Instance;
    }

    public void SetAsyncImage(string url, UITexture texture, bool pixelPerfect)
    {
        StartCoroutine(DownloadImage(url, texture, (Texture2D image) =>
        {
            texture.mainTexture = image;
            if (pixelPerfect)
            {
                texture.MakePixelPerfect();
            }
        }));
    }

    /// <summary>
    /// The image keeps its aspect at the given width and is shrunk to the given height if taller;
    /// a height of 0 sets no limit.
    /// </summary>
    public void SetAsyncImageFromWidth(string url, UITexture texture, int width, int height)
    {
        StartCoroutine(DownloadImage(url, texture, (Texture2D image) =>
        {
            texture.mainTexture = image;
            SceneSingleInstance.GetInstance().PicturePerfectWh(texture, width, height == 0 ? int.MaxValue : height);
        }));
    }

    public void SetDownloadImage(string url, UITexture texture, bool pixelPerfect)
    {
        SetAsyncImage(url, texture, pixelPerfect);
    }

    public void SetDownloadImageWH(string url, UITexture texture, int width, int height)
    {
        StartCoroutine(DownloadImage(url, texture, (Texture2D image) =>
        {
            SceneSingleInstance.GetInstance().PictureWh(texture, image, width, height);
        }));
    }

    private IEnumerator DownloadImage(string url, UITexture texture, Action<Texture2D> show)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null && texture != null)
        {
            show(www.texture);
        }
    }
}
