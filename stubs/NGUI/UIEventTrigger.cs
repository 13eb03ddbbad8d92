// Stand-in for NGUI's UIEventTrigger: runs its onClick handlers when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}
