/*
 * Runs the diary panel: rebuilds the diary view from a prefab, restyles the bottom tab buttons and
 * publishes entries. DiaryPublish saves the input and texture. An entry with an image first
 * uploads the bytes stored by SetByteImage, and CreateDiray then sends the text with the upload
 * result; a text-only entry is sent at once. PublishSuccess, the callback on both paths, clears
 * the editor through those saved references and builds the diary type last set by Start or
 * CreateDiary.
 */
using UnityEngine;
using System;

using Object = UnityEngine.Object;

/// <summary>
/// 管理日记面板
/// 增删改查
/// </summary>
public class DiaryManager : MonoBehaviour
{
	//日记实例
	public GameObject diary;
	//目标日记
	int targetDiary;
	//拍照得到的图片
	byte[] imageBytes;
	//输入框输入内容
	string inputValue;
	private UIInput _input;
	private UITexture _texture;

	public DiaryManager()
	{
	}

	//我的专属日记类型
	public int myDiary = 4;
	//闺蜜专属日记类型
	public int friendDiary = 6;

	void Start()
	{
		targetDiary = myDiary;
		EventClick.UnRegisterClick(EventClick.OpenDiaryWin);
	}

	//设置拍照得到的Bytes
	public void SetByteImage(byte[] value)
	{
		imageBytes = value;
		print("*******************imagebytes:" + imageBytes.Length);
	}

	public void CreateDiary(int index)
	{
		// Only records the type; CreateTargetDiary builds it later.
		targetDiary = index;
	}

	public void DeleteDiary()
	{
		// GetComponentInChildren also checks this object and only finds active Diary components,
		// and just the first one found is removed.
		Diary item = GetComponentInChildren<Diary>();
		if (item != null)
			Destroy(item.gameObject);
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	/// <param name="obj"></param>
	public void CloseUI(GameObject obj)
	{
		obj.SetActive(false);
	}

	/// <summary>
	/// 打开界面
	/// </summary>
	/// <param name="obj"></param>
	public void OpenUI(GameObject obj)
	{
		obj.SetActive(true);
	}

	/// <summary>
	/// 底部按钮样式转换（unactive）
	/// </summary>
	/// <param name="sprite"></param>
	/// <param name="sprite2"></param>
	/// <param name="sprite3"></param>
	public void BottomButtonChangeUnactive(UISprite sprite, UISprite sprite2, UISprite sprite3)
	{
		sprite.spriteName = "Mei_white_ui";
		sprite.GetComponentInChildren<UILabel>().color = SceneSingleInstance.GetInstance().BrownColor;
	}

	/// <summary>
	/// 底部按钮样式转换（active）
	/// </summary>
	public void BottomButtonChangeActive(UISprite sprite, UISprite sprite2, UISprite sprite3)
	{
		// The first sprite becomes the selected tab with white text; the other two revert to the
		// plain style in the shared brown.
		sprite.spriteName = "Mei_selected_button";
		sprite.GetComponentInChildren<UILabel>().color = Color.white;
		sprite2.spriteName = "Mei_white_ui";
		sprite2.GetComponentInChildren<UILabel>().color = SceneSingleInstance.GetInstance().BrownColor;
		sprite3.spriteName = "Mei_white_ui";
		sprite3.GetComponentInChildren<UILabel>().color = SceneSingleInstance.GetInstance().BrownColor;
	}

	public void DiaryPublish(UIInput input, UITexture texture)
	{
		_input = input;
		_texture = texture;
		// If there is neither text nor image, an error is shown. Any image is uploaded first. Text
		// alone is sent at once.
		if (texture.mainTexture == null && string.IsNullOrEmpty(input.value))
		{
			print("日记内容错误");
			AlertHelper.ShowFloatAlert("日记内容错误");
		}
		else
		if (texture.mainTexture != null && string.IsNullOrEmpty(input.value))
		{
			print("texture.mainTexture != null && string.IsNullOrEmpty(input.value)");
			UploadImage.CreateSingleton();
			UploadImage.Instance.CreateHttp();
			UploadImage.Instance.AddImage(imageBytes);
			//UploadImage完成后的回调函数
		    UploadImage.Instance.Send(CreateDiray);
		    // Saved for CreateDiray, which reads this field rather than the input; in this branch
		    // it is null or empty.
		    inputValue = input.value;
		}
		else
		if (texture.mainTexture == null && !string.IsNullOrEmpty(input.value))
		{
			//发送文字请求
			DiaryService.CtosAction((int)DiaryMethodType.DiaryPublish,
				0,
				input.value,
				0,
				0,
				0,
				PublishSuccess,
				string.Empty);
		}
		else
		if (texture.mainTexture != null && !string.IsNullOrEmpty(input.value))
		{
			UploadImage.CreateSingleton();
			UploadImage.Instance.CreateHttp();
			UploadImage.Instance.AddImage(imageBytes);
			//UploadImage完成后的回调函数
			UploadImage.Instance.Send(CreateDiray);
			inputValue = input.value;
		}
	}

	private void CreateDiray(object obj)
	{
		// Convert.ToString turns the upload result into the last argument, the slot the text-only
		// branch fills with string.Empty; a null result also becomes an empty string.
		DiaryService.CtosAction(
			(int)DiaryMethodType.DiaryPublish,
			0,
			inputValue,
			0,
			0,
			0,
			PublishSuccess,
            Convert.ToString(obj));
	}

	/// <summary>
	/// 重新创建目标日记
	/// </summary>
	public void CreateTargetDiary()
	{
		Resources.UnloadUnusedAssets();
		Diary item = GetComponentInChildren<Diary>();
		if (item != null)
			Destroy(item.gameObject);
		GameObject go = NGUITools.AddChild(gameObject, diary);
		// targetDiary is whatever index CreateDiary last set, the player's own diary until then.
		go.GetComponent<Diary>().method = targetDiary;
        if (Application.loadedLevelName == "Main")
        {
            // In the Main scene the back button also calls OpenTouch, alongside any handlers the
            // prefab already has.
            go.transform.Find("Panel/Back").GetComponent<UIButton>().onClick.Add(new EventDelegate(GameSingleInstance.GetInstance().OpenTouch));
        }
	}

	public void PublishSuccess(object obj)
	{
        try
        {
            // The Publish editor is hidden and the bottom bar shown with its first tab selected
            // before the diary is rebuilt.
            transform.Find("Publish").gameObject.SetActive(false);
            Transform bottom = transform.Find("BottomButtons");
            bottom.gameObject.SetActive(true);
            BottomButtonChangeActive(
                bottom.GetChild(0).GetChild(0).GetComponent<UISprite>(),
                bottom.GetChild(0).GetChild(1).GetComponent<UISprite>(),
                bottom.GetChild(0).GetChild(2).GetComponent<UISprite>());
            CreateTargetDiary();
            // These references come from the last DiaryPublish call.
            _input.value = string.Empty;
            _texture.mainTexture = null;

            if (Application.loadedLevelName == "Main")
            {
                MainPublishDiary();
            }
        }
        catch (Exception e)
        {
            // Any exception is only logged, and steps after the failing one are skipped.
            print("PublishSuccess error:" + e);
        }
        
	}

	/// <summary>
	/// 主场景中，取消发表日记
	/// </summary>
	void MainCancelDiary()
	{
		print("MainCancelDiary");
		Destroy(GameObject.Find("Diary(Clone)"));
	}

	/// <summary>
	/// 主场景中，发表日记
	/// </summary>
	void MainPublishDiary()
	{
		Destroy(GameObject.Find("PhotoShot"));
		// Clears the shared screenshot and image bytes on SceneSingleInstance before the main
		// buttons return.
		SceneSingleInstance.GetInstance().screenShot = null;
		SceneSingleInstance.GetInstance().imageBytes = null;
		Transform uiRoot = GameObject.Find("UI Root").transform;
        if (uiRoot != null)
        {
            uiRoot.Find("main_buttons").gameObject.SetActive(true);
        }
	}
}
