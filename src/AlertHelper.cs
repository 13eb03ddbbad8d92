/*
 * Shows, and later removes, NGUI pop-ups: a message or confirm dialog, a floating notice and a
 * loading indicator. Each one is loaded from a Resources prefab and added under the "UI Root"
 * object. Each gets a fixed name, and the close methods find it again by that name. Static fields
 * hold the confirm and cancel callbacks and the flags for the floating notice and the loading
 * indicator. These fields are shared by every caller, so only the most recent dialog's callbacks
 * are kept.
 */
using UnityEngine;

/// <summary>
/// 提示信息
/// </summary>
public class AlertHelper : MonoBehaviour
{
    /// <summary>
    /// Set once a floating notice has been created, so the next ShowFloatAlert removes the old
    /// notice before adding its own.
    /// </summary>
    private static bool showFloat = false;
    public delegate void ProcessDelegate();
    /// <summary>
    /// A single static slot: each ShowAlert that passes a process overwrites it, even if an earlier
    /// dialog is still on screen.
    /// </summary>
    private static ProcessDelegate confirmCallback;
    private static ProcessDelegate cancelCallback;
    /// <summary>
    /// Guards against stacking indicators: ShowLoading does nothing while this is set, and
    /// CloseLoading does nothing while it is clear.
    /// </summary>
    private static bool isLoading = false;


    /// <summary>
    /// 弹出信息提示对话框
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="process">若不为空则加载确定函数</param>
    public static void ShowAlert(string msg, ProcessDelegate process = null, ProcessDelegate cancelFunc = null)
    {
        // 弹出层结构
        string path = process == null && cancelFunc == null ? "Prefab/UI/Alert" : "Prefab/UI/AlertConfirm";
        // The prefab depends on whether a callback is given: with either one the AlertConfirm
        // buttons below are wired up.
        GameObject child = Resources.Load(path) as GameObject;
        // GameObject.Find only returns an active object with this exact name, so "UI Root" must
        // exist and be active in the current scene.
        GameObject parent = GameObject.Find("UI Root");
        GameObject alert = NGUITools.AddChild(parent, child);
        // The fixed name is how CloseAlert finds this dialog later; if two alerts are open, Find
        // returns only one of them.
        alert.name = "AlertView";

        // 提示信息设置
        UILabel[] labels = alert.GetComponentsInChildren<UILabel>();
        // Every UILabel named "alertText" in the prefab gets the message; other labels keep their
        // prefab text.
        foreach (UILabel label in labels)
        {
            if (label.name == "alertText")
            {
                label.text = msg;
            }
        }

        // The button lookup assumes the AlertConfirm prefab, which the path choice above
        // guarantees whenever a callback is given.
        if (process != null)
        {
            // 为确定按钮添加委托
            Transform btnTrans = alert.transform.FindChild("AlertConfirm").FindChild("okBtn");
            // The confirm button closes the dialog before confirmCallback runs, so it can itself
            // open a new alert.
            UIEventListener.Get(btnTrans.gameObject).onClick = Confirm;
            confirmCallback = process;
        }

        // Wired separately from okBtn, so a caller can give only a cancel action and leave the OK
        // button without a handler.
        if (cancelFunc != null)
        {
            // 为取消按钮添加委托
            Transform btnTrans = alert.transform.FindChild("AlertConfirm").FindChild("cancelBtn");
            UIEventListener.Get(btnTrans.gameObject).onClick = Cancel;
            cancelCallback = cancelFunc;
        }

    }

    /// <summary>
    /// 关闭弹出框
    /// </summary>
    public static void CloseAlert()
    {
        // Only one object named "AlertView" is removed per call.
        GameObject alert = GameObject.Find("AlertView");
        if (alert != null)
        {
            Destroy(alert);
        }
    }

    /// <summary>
    /// 点击确定关闭该对话框
    /// </summary>
    /// <param name="obj"></param>
    private static void Confirm(GameObject obj)
    {
        CloseAlert();
        if (confirmCallback != null)
        {
            confirmCallback();
        }

    }

    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="obj"></param>
    private static void Cancel(GameObject obj)
    {
        CloseAlert();
        if (cancelCallback != null)
        {
            cancelCallback();
        }
    }

    /// <summary>
    /// 弹出浮动对话框
    /// </summary>
    /// <param name="msg"></param>
    public static void ShowFloatAlert(string msg)
    {
        if (showFloat)
        {
            showFloat = false;
            // The flag is cleared first; the notice created below sets it again.
            CloseFloatAlert();
        }

        string path = "Prefab/UI/AlertDialog";
        GameObject child = Resources.Load(path) as GameObject;
        GameObject parent = GameObject.Find("UI Root");
        GameObject alert = NGUITools.AddChild(parent, child);
        alert.name = "FloatAlertView";
        // The label is found by the child path inside the AlertDialog prefab; renaming those
        // children breaks this lookup.
        UILabel label = alert.transform.FindChild("AlertDialogBack/AlertDialog_Label").GetComponent<UILabel>();
        label.text = msg;
        showFloat = true;
    }

    /// <summary>
    /// 关闭浮动框
    /// </summary>
    private static void CloseFloatAlert()
    {
        GameObject alert = GameObject.Find("FloatAlertView");
        if (alert != null)
        {
            Destroy(alert);
        }

    }


    /// <summary>
    /// 加载loading
    /// </summary>
    public static void ShowLoading()
    {
        // Repeated calls, such as one per HTTP request, leave a single indicator until
        // CloseLoading runs.
        if (isLoading) return;

        string path = "Prefab/UI/Loading";
        GameObject child = Resources.Load(path) as GameObject;
        GameObject parent = GameObject.Find("UI Root");
        GameObject load = NGUITools.AddChild(parent, child);
        load.name = "Loading_icon";
        isLoading = true;

    }


    /// <summary>
    /// 关闭Loading
    /// </summary>
    public static void CloseLoading()
    {
        if (!isLoading) return;
        // The flag is cleared before the lookup, so a missing "Loading_icon" object still resets
        // the state.
        isLoading = false;
        GameObject load = GameObject.Find("Loading_icon");
        if (load != null)
        {
            Destroy(load);
        }
    }


}
