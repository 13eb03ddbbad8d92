/*
 * Room version of the character photo, using the same capture flow but full screen, with children
 * 0, 2 and 3 hidden during the grab and a date label on the logo. Start fills the label. StartShot
 * hides the controls and starts CaptureScreenshot, which reads the screen at the end of the frame
 * into SceneSingleInstance.screenShot, restores the children and fades a white overlay.
 * TweenAlphaCallBack saves RoomTemp.jpg, keeps the bytes on SceneSingleInstance, and opens the
 * preview dialog whose button calls SavePhoto.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System;
public class RoomScreenShot : MonoBehaviour
{
    public UISprite white;
    public GameObject dialog;
    public Transform logo;
    private SceneSingleInstance sceneSingleInstance;
    void Start()
    {
        sceneSingleInstance = SceneSingleInstance.GetInstance();
        DateInit();
    }
    //初始化日期
    private void DateInit()
    {
        DateTime currentTime = DateTime.Now;
        // "yyyy.M.dd " gives a four-digit year, an unpadded month and a two-digit day, followed by
        // a space and the Chinese weekday name.
        logo.transform.GetChild(1).GetComponent<UILabel>().text = currentTime.ToString("yyyy.M.dd ") + GetDayOfWeek(currentTime);
    }
    private string GetDayOfWeek(DateTime now)
    {
        if (now.DayOfWeek == DayOfWeek.Monday)
            return "星期一";
        if (now.DayOfWeek == DayOfWeek.Tuesday)
            return "星期二";
        if (now.DayOfWeek == DayOfWeek.Wednesday)
            return "星期三"; 
        if (now.DayOfWeek == DayOfWeek.Thursday)
            return "星期四"; 
        if (now.DayOfWeek == DayOfWeek.Friday)
            return "星期五"; 
        if (now.DayOfWeek == DayOfWeek.Saturday)
            return "星期六"; 
        if (now.DayOfWeek == DayOfWeek.Sunday)
            return "星期天";
        return "星期八";
    }
    public void ClosedShotModel()
    {
        // Shows the main buttons under the root again before this photo layer is removed.
        transform.root.Find("main_buttons").gameObject.SetActive(true);
        Destroy(this.gameObject);
    }
    public void StartShot()
    {
        // The colliders stay disabled until TweenAlphaCallBack, after the objects are visible
        // again, so they cannot be clicked during the flash.
        transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
        transform.GetChild(3).GetComponent<BoxCollider2D>().enabled = false;
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(false);
        logo.gameObject.SetActive(true);
        // A full-screen rect from the corner, for example 1920x1080.
        StartCoroutine("CaptureScreenshot", new Rect(Screen.width * 0 / 4, Screen.height * 0 / 4, Screen.width, Screen.height));
    }
    ///<summary>
    ///截图
    ///</summary>
    private IEnumerator CaptureScreenshot(Rect rect)
    {
        sceneSingleInstance.screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame();
        sceneSingleInstance.screenShot.ReadPixels(rect, 0, 0);
        sceneSingleInstance.screenShot.Apply();
        logo.gameObject.SetActive(false);
        white.transform.parent.gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(true);
        TweenAlpha tweenAlpha = white.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 1;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.method = UITweener.Method.EaseOut;
        EventDelegate Finished = new EventDelegate(TweenAlphaCallBack);
        tweenAlpha.AddOnFinished(Finished);
    }

    private void TweenAlphaCallBack()
    {
        sceneSingleInstance.imageBytes = sceneSingleInstance.screenShot.EncodeToJPG();
        string fileName = Application.persistentDataPath + "/RoomTemp.jpg";
        File.WriteAllBytes(fileName, sceneSingleInstance.imageBytes);
        transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
        transform.GetChild(3).GetComponent<BoxCollider2D>().enabled = true;
        Destroy(white.GetComponent<TweenAlpha>());
        white.transform.parent.gameObject.SetActive(false);
        GameObject tempDialog = NGUITools.AddChild(this.gameObject, dialog);
        UITexture tempTexture = tempDialog.GetComponentInChildren<UITexture>();
        tempTexture.mainTexture = sceneSingleInstance.screenShot;
        tempTexture.MakePixelPerfect();
        tempTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        tempTexture.height = 660;
        // A 1920x1080 shot at height 660 is about 1173 wide, so the tab is about 1373; narrow
        // shots use the 880 minimum.
        int tabWidth = tempTexture.width + 200;
        if (tabWidth < 880)
            tabWidth = 880;
        tempDialog.transform.GetChild(0).GetComponent<UISprite>().width = tabWidth;
        tempDialog.transform.GetChild(0).GetChild(1).GetComponent<UIButton>().onClick.Add(new EventDelegate(SavePhoto));
    }
    private void SavePhoto()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Works only on Android; the base name matches RoomTemp.jpg written above.
		jo.Call("SavePhoto", "RoomTemp");
    }

}
