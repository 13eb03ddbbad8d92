// Stand-in for NGUI's UICamera: there is no pointer, so a click is delivered by the host or a test through
// Click (not NGUI API), as a touch pressed and released on the object: the messages OnPress(true), OnPress(false)
// and OnClick, which UIEventListener, UIButton, UIEventTrigger and the game's scripts receive. The host's drag on an
// object sends it OnPress(true), OnDrag(delta) and OnPress(false) through Send.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The camera of the UICamera delivering the current event.
    public static Camera currentCamera;

    // Layers whose objects this camera delivers events to.
    public LayerMask eventReceiverMask = -1;

    static readonly List<UICamera> cameras = new List<UICamera>();

    void OnEnable()
    {
        cameras.Add(this);
    }

    void OnDisable()
    {
        cameras.Remove(this);
    }

    // Not NGUI API. Nothing happens when the object is inactive, has colliders but none enabled, or no UICamera
    // takes events from its layer (with no UICamera at all, the main camera delivers).
    public static void Click(GameObject go)
    {
        if (Send(go, "OnPress", true) && Send(go, "OnPress", false))
            Send(go, "OnClick", null);
    }

    // Not NGUI API: one event (OnPress, OnDrag, OnClick) to the object, as above; false when it did not reach it.
    internal static bool Send(GameObject go, string message, object arg)
    {
        if (!Reachable(go))
            return false;
        cameras.RemoveAll(c => c == null);
        UICamera camera = cameras.Find(c => (c.eventReceiverMask & (1 << go.layer)) != 0);
        if (camera == null && cameras.Count > 0)
            return false;
        currentCamera = camera != null ? camera.GetComponent<Camera>() : Camera.main;
        go.SendMessage(message, arg);
        return true;
    }

    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
            return false;
        Collider2D[] colliders = go.GetComponents<Collider2D>();
        return colliders.Length == 0 || System.Array.Exists(colliders, c => c.enabled);
    }
}
