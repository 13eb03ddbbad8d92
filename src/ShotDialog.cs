/*
 * Preview dialog shown after a screenshot; Start blocks room touches while it is open. Closing
 * asks for confirmation through a ResetDialog unless a successful save has set isSave, and closing
 * in the "Main" scene turns touches back on. PublishDiary opens the diary editor with the captured
 * texture and its JPG bytes from SceneSingleInstance, and ChangeScene loads sceneName.
 */
using UnityEngine;

public class ShotDialog : MonoBehaviour
{
    public string sceneName;
    public bool isSave;
    void Start()
    {
        SceneSingleInstance.GetInstance().touchRoom = false;
    }
    ///<summary>
    ///删除弹框
    ///</summary>
    public void DeleteDialog()
    {
        if(!isSave)
        {
            GameObject resetDialog = NGUITools.AddChild(transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "ResetDialog"));
            resetDialog.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "一张精美的照片要放弃了吗?";
            // Child 1 of the prompt confirms and child 2 cancels; each handler receives the
            // button, whose grandparent is the prompt root.
            UIEventListener.Get(resetDialog.transform.GetChild(0).GetChild(1).gameObject).onClick = SureButton;
            UIEventListener.Get(resetDialog.transform.GetChild(0).GetChild(2).gameObject).onClick = NoButton; 
        }
        else
        {
            Destroy(this.gameObject);
            if (Application.loadedLevelName == "Main")
            {
                GameSingleInstance.GetInstance().OpenTouch();
            }
        }
    }
    private void SureButton(GameObject obj)
    {
        Destroy(this.gameObject);
        // The prompt is parented to the root rather than to this dialog, so it must be removed
        // separately.
        Destroy(obj.transform.parent.parent.gameObject);
        if (Application.loadedLevelName == "Main")
        {
            GameSingleInstance.GetInstance().OpenTouch();
        }
    }
    private void NoButton(GameObject obj)
    {
        Destroy(obj.transform.parent.parent.gameObject);
    }

    ///<summary>
    ///发表日记
    ///</summary>
    public void PublishDiary()
    {
        SceneSingleInstance sceneInstance = SceneSingleInstance.GetInstance();
        GameObject diaryDialog = NGUITools.AddChild(transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "Diary/Diary"));
        // Adapts the diary prefab: child 5 is removed, child 4 is hidden and child 2 is shown as
        // the photo area.
        Destroy(diaryDialog.transform.GetChild(5).gameObject);
        diaryDialog.transform.GetChild(4).gameObject.SetActive(false);
        diaryDialog.transform.GetChild(2).gameObject.SetActive(true);
        SceneSingleInstance.GetInstance().DiaryPhoto(diaryDialog.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UITexture>(), sceneInstance.screenShot);
        // imageBytes is set by the screenshot scripts' TweenAlphaCallBack before this dialog is
        // created.
        diaryDialog.GetComponent<DiaryManager>().SetByteImage(sceneInstance.imageBytes);
    }
    public void ChangeScene()
    {
        SceneSingleInstance.GetInstance().ChangeScene(sceneName);
    }
}
