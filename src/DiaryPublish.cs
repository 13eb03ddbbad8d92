/*
 * Runs the diary editor. It picks a photo through an Android activity call, loads the returned
 * file into the editor preview and hands its JPG bytes to the parent DiaryManager for upload. In
 * the Main scene, Start rewires the cancel button to destroy the diary clone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Object = UnityEngine.Object;

public class DiaryPublish : MonoBehaviour
{
    void Start()
    {
        if (Application.loadedLevelName == "Main")
        {
            //取消发表日记
            EventDelegate newEvent = new EventDelegate(MainCancelDiary);
            // Clear drops any handlers set in the prefab, so cancel only destroys the diary.
            List<EventDelegate> eventList = transform.GetChild(3).GetComponent<UIButton>().onClick;
            eventList.Clear();
            eventList.Add(newEvent);
        }
    }

	public void TurnRoomScene()
	{
		SceneSingleInstance.GetInstance().SetSceneModel(true, 1);
		SceneSingleInstance.GetInstance().ChangeScene("Main");
	}

	public void TurnRoleScene()
	{
		SceneSingleInstance.GetInstance().ChangeScene("RoleScreenShot");
	}

    #region 调用相机相册
    /// <summary>
	/// 打开相册
	/// </summary>
	public void PickPhoto()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call ("PickPhoto");
	}

	/// <summary>
	/// 调用相册后，获取图片路径
	/// 修改UI下Diary中Image
	/// </summary>
	/// <param name="url"></param>
	private void PickPhotoMessage(string url)
	{
        StartCoroutine("LoadLocalImage", url);
	}
    #endregion

    #region NGUI组件相关操作
	/// <summary>
	/// 日记输入框
	/// </summary>
	/// <param name="label">输入框</param>
	/// <param name="tip">输入框底部暗色文字</param>
    public void InputChange(UILabel label, UILabel tip)
    {
        if (string.IsNullOrEmpty(label.text))
        {
            tip.enabled = true;
        }
        else
        {
            tip.enabled = false;
        }
    }
    #endregion

    /// <summary>
    /// 主场景中，取消发表日记
    /// </summary>
    void MainCancelDiary()
    {
		Destroy(GameObject.Find("Diary(Clone)"));
    }

	IEnumerator LoadLocalImage(string url)
	{
		// url is appended as is, so it needs its own leading separator: "/a.jpg" gives
		// persistentDataPath/a.jpg. A missing file ends the coroutine with no change.
		string filePath = Application.persistentDataPath + url;
		if(File.Exists(filePath))
		{
			WWW www = new WWW("file:///" + filePath);
			yield return www;
			// Each read of www.texture makes a new texture: it is read once.
			Texture2D texture = www.texture;
			// Square and landscape images stay in this panel. Portrait ones move to the sibling
			// Publish_2 panel, which is shown while this one is hidden.
			if(texture.width >= texture.height)
			{
				SceneSingleInstance.GetInstance().DiaryPhoto(transform.GetChild(0).GetChild(1).GetComponent<UITexture>(), texture);
			}
			else
			{
				transform.parent.Find("Publish_2").gameObject.SetActive(true);
				SceneSingleInstance.GetInstance().DiaryPhotoVertical(transform.parent.Find("Publish_2").GetChild(0).GetChild(1).GetComponent<UITexture>(), texture);
				gameObject.SetActive(false);
			}

            // Encodes the loaded texture as JPG and stores it on the parent DiaryManager, whose
            // publish step uploads these bytes.
            GetComponentInParent<DiaryManager>().SetByteImage(texture.EncodeToJPG());
		}
	}
}
