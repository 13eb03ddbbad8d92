// Stand-in for NGUI's UICenterOnChild: there is no dragging; on Start (or Recenter) the active child nearest to
// the panel's centre becomes the centred one and onFinished is called.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    void Start()
    {
        Recenter();
    }

    public void Recenter()
    {
        UIPanel panel = gameObject.FindInParent<UIPanel>();
        Vector3 center = panel != null ? panel.transform.position : transform.position;
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 d = child.position - center;
            float dist = d.x * d.x + d.y * d.y + d.z * d.z;
            if (dist < best)
            {
                best = dist;
                closest = child;
            }
        }
        if (closest == null)
            return;
        mCenteredObject = closest.gameObject;
        if (onFinished != null)
            onFinished();
    }
}
