/*
 * Sets the player's face picture. It takes an image from a CameraScreenShot found at a fixed scene
 * path and uploads it through UploadImage with type 1 and the player code. When the upload returns
 * a URL, it reports it to LoginService as action 5 and stores it on the player as SmallFace.
 */
using UnityEngine;
using System;

public class UserFaceService : MonoBehaviour
{
    public static void CtosAction(int type)  //type 1 马里奥 0 普通玩家
    {
        string cameraPath = "Player/tou/yan/banzhengyan_0/CameraShot/cameraShot";
        // Any type other than 1 keeps this path.
        if (type == 1)
        {
            cameraPath = "Player/DR/tou/yan/banzhengyan_0/CameraShot/cameraShot";  //马里奥大头
        }
        // GameObject.Find returns null when the path is missing; then no face is taken.
        GameObject shot = GameObject.Find(cameraPath);
        CameraScreenShot cameraScreenShot = shot == null ? null : shot.GetComponent<CameraScreenShot>();  //截图
        if (cameraScreenShot == null)
        {
            return;
        }

        UploadImage.CreateSingleton();
        UploadImage.Instance.CreateHttp();
        UploadImage.Instance.AddType(1);
        // OwnerInfo.Player must already be set.
        UploadImage.Instance.AddCode(UserData.Instance().OwnerInfo.Player.PlayerCode);
        UploadImage.Instance.AddImage(cameraScreenShot.GetFaceImg());  //头像

        UploadImage.Instance.Send(GetFaceAction);  //设置头像

    }

    public static void GetFaceAction(object data)
    {
        // A null reply ends here and changes nothing.
        if (data != null)
        {
            string faceUrl = Convert.ToString(data);
            LoginService.CtosAction(5, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty, string.Empty, false, null, faceUrl);
            UserData.Instance().OwnerInfo.Player.SmallFace = faceUrl;  //player 头像
        }
    }

   
}
