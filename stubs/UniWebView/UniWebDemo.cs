// Stand-in for the UniWebView demo script: there is no web view here, so the alert it shows on the first hit is
// logged instead.
using UnityEngine;

public class UniWebDemo : MonoBehaviour
{
    public void ShowAlertInWebview(float time, bool first)
    {
        if (first)
            Debug.Log("Web view alert: target hit after " + time + " s");
    }
}
