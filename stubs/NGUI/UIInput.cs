// Stand-in for NGUI's UIInput: holds the typed value and runs its onChange handlers when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue)
                return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}
