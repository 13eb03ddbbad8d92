// Stand-in for NGUI's UIToggle: holds its checked state, which a click flips.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value { get; set; }

    void OnClick()
    {
        if (enabled)
            value = !value;
    }
}
