/*
 * Adds or removes one layer's bit, 1 << value, in the UI camera's event receiver mask, controlling
 * which layers receive UI events. Start must run before either method is called.
 */
using UnityEngine;

public class CameraEventMask : MonoBehaviour {

    private UICamera mainCamera;
	// Use this for initialization
	void Start () {
        mainCamera = GetComponent<UICamera>();
	}

    //添加事件遮罩
    public void AddCameraEventMask(int value)
    {

        mainCamera.eventReceiverMask += 1 << value;
    }

    //删除事件遮罩
    public void DeleteCameraEventMask(int value)
    {

        mainCamera.eventReceiverMask -= 1 << value;
    }
}
