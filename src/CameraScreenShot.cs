/*
 * Renders a camera into a temporary render texture, reads the pixels back into a Texture2D and
 * returns them encoded as JPG bytes.
 */
using UnityEngine;

public class CameraScreenShot : MonoBehaviour
{

    public Camera _camera;
    Sprite ss;

    void Start()
    {

    }

    //返回头像byte数组
    public byte[] GetFaceImg()
    {
        return CaptureCamera(_camera, new Rect(0, 0, Screen.width, Screen.height));
    }

    byte[] CaptureCamera(Camera camera, Rect rect)
    {

        // The capture is 60% of the given width at full height, read from the left edge. Example:
        // a 1920×1080 screen gives a 1152×1080 image.
        RenderTexture renderTexture = new RenderTexture((int)(rect.width * 0.6f), (int)rect.height, 0);
        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture.active = renderTexture;

        Texture2D savePicture = new Texture2D((int)(rect.width * 0.6f), (int)rect.height, TextureFormat.RGB24, false);
        savePicture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        savePicture.Apply();

        // The camera target and the active render texture are cleared before the render texture is
        // destroyed, so the camera goes back to drawing on screen.
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        return savePicture.EncodeToJPG();

    }
}
