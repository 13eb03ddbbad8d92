/*
 * Photo mode for the player's character. Start dresses the "Player" object, freezes its animator
 * on a pose, and wires two tab buttons, a background list and a pose list. Picking a background
 * swaps the SpriteRenderer sprite; picking a pose plays an animator state at a fixed normalized
 * time with speed 0, so one frame is held. StartShot hides the UI panels and shows the logo, and
 * CaptureScreenshot2 then reads the left three quarters of the screen at the end of the frame into
 * SceneSingleInstance.screenShot. After a white flash fades, TweenAlphaCallBack writes a JPG,
 * keeps its bytes on SceneSingleInstance, and opens a preview dialog whose button calls SavePhoto.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Linq;
using System.Collections.Generic;

///<summary>
///角色截图--脚本
///</summary>
public class RoleScreenShot : MonoBehaviour
{   
    public Transform background;
    public UISprite button_1;
    public UISprite button_2;
    public Transform con_1;
    public Transform con_2;
    public GameObject dialog;
    public Animator _animator;
    public UISprite white;
    public Transform logo;
    /// <summary>
    /// Background sprites, in the order of the list items named "1" to "6".
    /// </summary>
    public Sprite[] backs;
    /// <summary>
    /// Highlight objects for each list item; index n-1 belongs to the item named n, and the same
    /// holds for animations.
    /// </summary>
    public Transform[] backgrounds;
    public Transform[] animations;
    private SceneSingleInstance sceneSingleInstance;
    void Start()
    {
        // Normalized time 0.75 starts the clip three quarters of the way through, and speed 0 then
        // holds that frame; this is the same as pose "1".
        _animator.Play("IDEL", -1, 0.75f);
        _animator.speed = 0;
        sceneSingleInstance = SceneSingleInstance.GetInstance();
        UIEventListener.Get(button_1.gameObject).onClick = RoleScreenShotButtonClick;
        UIEventListener.Get(button_2.gameObject).onClick = RoleScreenShotButtonClick;
        // List items are the children of each container's first grandchild, which is inside its
        // scroll view.
        for (int i = 0; i < con_1.GetChild(0).GetChild(0).childCount; i++)
        {
           UIEventListener.Get(con_1.GetChild(0).GetChild(0).GetChild(i).gameObject).onClick = BackgroundClick;
        }
        for (int i = 0; i < con_2.GetChild(0).GetChild(0).childCount; i++)
        {
            UIEventListener.Get(con_2.GetChild(0).GetChild(0).GetChild(i).gameObject).onClick = AnimationClick;
        }
        //穿戴
        GameObject obj = GameObject.Find("Player");
        string playerFs = UserData.Instance().OwnerInfo.Player.PlayerFs;
        // The skin code is the last two characters of PlayerFs, so PlayerFs needs at least two
        // characters or Substring throws.
        CharaterHelper.ChangePlayerSkin(obj, playerFs.Substring(playerFs.Length - 2), true, false);
        //更换服装
        List<Dress> t_list = UserData.Instance().OwnerInfo.DresseList.Where(c => c.DressFlag == 1).ToList();
        foreach (Dress dress in t_list)
        {
            CharaterHelper.ChangeDress(obj, dress.DressCode, true,true,false);
        }
    }
    private void RoleScreenShotButtonClick(GameObject obj)
    {
        // Each tab swaps both button sprites, shows only its own list and resets that list's
        // scroll position.
        if(obj.name=="Button_1")
        {
            button_1.spriteName = "Photo_Background";
            button_2.spriteName = "Photo_NoAction";
            con_1.gameObject.SetActive(true);
            con_1.GetChild(0).GetComponent<UIScrollView>().ResetPosition();
            con_2.gameObject.SetActive(false);
        }
        else if(obj.name=="Button_2")
        {
            button_1.spriteName = "Photo_NoBackground";
            button_2.spriteName = "Photo_Action";
            con_2.gameObject.SetActive(true);
            con_2.GetChild(0).GetComponent<UIScrollView>().ResetPosition();
            con_1.gameObject.SetActive(false);
        }
    }
    private void BackgroundClick(GameObject obj)
    {
        // A name outside "1" to "6" leaves the sprite unchanged.
        switch (obj.name)
        {
            case "1":
                background.GetComponent<SpriteRenderer>().sprite = backs[0];
                break;
            case "2":
                background.GetComponent<SpriteRenderer>().sprite = backs[1];
                break;
            case "3":
                background.GetComponent<SpriteRenderer>().sprite = backs[2];
                break;
            case "4":
                background.GetComponent<SpriteRenderer>().sprite = backs[3];
                break;
            case "5":
                background.GetComponent<SpriteRenderer>().sprite = backs[4];
                break;
            case "6":
                background.GetComponent<SpriteRenderer>().sprite = backs[5];
                break;
        }
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].gameObject.SetActive(false);
        }
        // Item names must parse as integers from 1 to backgrounds.Length, otherwise int.Parse or
        // the array index throws.
        backgrounds[int.Parse(obj.name)-1].gameObject.SetActive(true);
    }
    private void AnimationClick(GameObject obj)
    {
        // Each case seeks a state to a fixed normalized time on any layer (-1) and stops playback,
        // so the pose is a still frame rather than a running clip.
        switch (obj.name)
        {
            case "1":
                _animator.Play("IDEL", -1, 0.75f);
                _animator.speed = 0;
                break;

            case "2":
                _animator.Play("daiji2", -1, 0.0955f);
                _animator.speed = 0;
                break;

            case "3":
                _animator.Play("daiji2", -1, 0.458f);
                _animator.speed = 0;
                break;

            case "4":
                _animator.Play("daiji3", -1, 0.1587f);
                _animator.speed = 0;
                break;

            case "5":
                _animator.Play("daiji4", -1, 0.462f);
                _animator.speed = 0;
                break;

            case "6":
                _animator.Play("daiji1", -1, 0.2761f);
                _animator.speed = 0;
                break;

            case "7":
                _animator.Play("dengdai", -1, 0.25f);
                _animator.speed = 0;
                break;

            case "8":
                _animator.Play("shuaigan", -1, 0.21f);
                _animator.speed = 0;
                break;

            case "9":
                _animator.Play("huanhu", -1, 0.382f);
                _animator.speed = 0;
                break;

            case "10":
                _animator.Play("daiji6", -1, 0.3111f);
                _animator.speed = 0;
                break;

            case "11":
                _animator.Play("daiji7", -1, 0.1818f);
                _animator.speed = 0;
                break;

            case "12":
                _animator.Play("shibai", -1, 0.3974f);
                _animator.speed = 0;
                break;

            case "13":
                _animator.Play("tingyinyue", -1, 0.1333f);
                _animator.speed = 0;
                break;

            case "14":
                _animator.Play("WALK", -1, 0.125f);
                _animator.speed = 0;
                break;

            case "15":
                _animator.Play("yidong", -1, 0.625f);
                _animator.speed = 0;
                break;

            case "16":
                _animator.Play("chifan", -1, 0.055f);
                _animator.speed = 0;
                break;
        }
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].gameObject.SetActive(false);
        }
        // As with backgrounds, names must parse as integers from 1 to animations.Length.
        animations[int.Parse(obj.name) - 1].gameObject.SetActive(true);
    }
    public void StartShot()
    {
        // This collider stays off until TweenAlphaCallBack, so the control cannot be pressed again
        // during the capture and flash.
        transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        // Turning off these two panels keeps the UI out of the captured pixels; the coroutine
        // re-enables them right after reading.
        transform.GetChild(1).GetComponent<UIPanel>().enabled = false;
        transform.GetChild(2).GetComponent<UIPanel>().enabled = false;
        logo.gameObject.SetActive(true);
        // Both offsets are 0, so the rect starts at the screen corner and covers 75% of the width
        // and the full height; on a 1920x1080 screen it is 1440x1080.
        StartCoroutine("CaptureScreenshot2", new Rect(Screen.width * 0 / 4, Screen.height * 0 / 4, Screen.width * 0.75f, Screen.height));
    }

    ///<summary>
    ///保存图片
    ///</summary>
    private void SavePhoto()
    {
        // Works only on Android. It passes the activity the base name of the file written by
        // TweenAlphaCallBack.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("SavePhoto", "RoleTemp");
    }
    ///<summary>
    ///截图
    ///</summary>
    private IEnumerator CaptureScreenshot2(Rect rect)
    {  
        // The texture is sized to the rect, as RGB24 with no mipmaps, before the wait.
        sceneSingleInstance.screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels has to run after rendering finishes, so the read waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        sceneSingleInstance.screenShot.ReadPixels(rect, 0, 0);
        // Apply uploads the read pixels so the texture can be shown in the preview.
        sceneSingleInstance.screenShot.Apply();
        logo.gameObject.SetActive(false);
        white.transform.parent.gameObject.SetActive(true);
        transform.GetChild(1).GetComponent<UIPanel>().enabled = true;
        transform.GetChild(2).GetComponent<UIPanel>().enabled = true;
        // A new TweenAlpha fades the white overlay from opaque to clear over one second.
        // TweenAlphaCallBack destroys it, so each shot starts with a new tween.
        TweenAlpha tweenAlpha = white.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 1;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.method = UITweener.Method.EaseOut; 
        tweenAlpha.AddOnFinished(new EventDelegate(TweenAlphaCallBack));
    }

    private void TweenAlphaCallBack()
    {
        // The bytes kept on SceneSingleInstance are what ShotDialog.PublishDiary passes to the
        // diary.
        sceneSingleInstance.imageBytes = sceneSingleInstance.screenShot.EncodeToJPG();
        string fileName = Application.persistentDataPath + "/RoleTemp.jpg";
        File.WriteAllBytes(fileName, sceneSingleInstance.imageBytes);
        transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        Destroy(white.GetComponent<TweenAlpha>());
        white.transform.parent.gameObject.SetActive(false);
        GameObject tempDialog = NGUITools.AddChild(this.gameObject, dialog);
        UITexture tempTexture = tempDialog.GetComponentInChildren<UITexture>();
        tempTexture.mainTexture = sceneSingleInstance.screenShot;
        // MakePixelPerfect sizes the widget to the texture, then the height-based aspect lock
        // scales the width with the height: 1440x1080 at height 660 gives width 880.
        tempTexture.MakePixelPerfect();
        tempTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        tempTexture.height = 660;
        // The dialog background is 200 wider than the photo but never under 880, so the 880-wide
        // photo above gives 1080.
        int tabWidth = tempTexture.width + 200;
        if (tabWidth < 880)
            tabWidth = 880;
        tempDialog.transform.GetChild(0).GetComponent<UISprite>().width = tabWidth;
        tempDialog.transform.GetChild(0).GetChild(1).GetComponent<UIButton>().onClick.Add(new EventDelegate(SavePhoto));
    }
    public void TurnScene()
    {
        sceneSingleInstance.ChangeScene("World");
    }
}
