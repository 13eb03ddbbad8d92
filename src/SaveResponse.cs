/*
 * Handles a photo-save result. SaveSuccess, given a non-empty string, marks the open ShotDialog as
 * saved and shows a "保存成功" message for about three seconds. LoadLocalImage prints the size of an
 * image from a path under persistentDataPath.
 */
using UnityEngine;
using System.Collections;

public class SaveResponse : MonoBehaviour
{
    public GameObject Alertdialog;
    void Start()
    {
     
    }
    private IEnumerator LoadLocalImage(string url)
    {
        string filePath = Application.persistentDataPath + url;
        WWW www = new WWW("file:///" + filePath);
        Texture2D pickImage = www.texture;
        print(pickImage.width);
        print(pickImage.height);
        yield return www;
    }
    private void SaveSuccess(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            ShotDialog shotdialog = transform.root.GetComponentInChildren<ShotDialog>();
            if (shotdialog != null)
            {
                // With isSave set, ShotDialog.DeleteDialog closes without asking for confirmation.
                shotdialog.isSave = true;
            }
            StartCoroutine("SaveAlertImage");
        }
    }
    private IEnumerator SaveAlertImage()
    {
        GameObject alertdialog = NGUITools.AddChild(transform.root.gameObject, Alertdialog);
        alertdialog.transform.GetChild(0).GetComponent<UISprite>().width = 650;
        alertdialog.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "保存成功";
        float t_time = 0.0f;
        // Adds frame time once per frame until three seconds have passed, then removes the
        // message.
        while (t_time < 3)
        {
            t_time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Destroy(alertdialog);
    }
}
