// Stand-in for NGUI's UIProgressBar: holds its value, kept between 0 and 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp(value, 0f, 1f); }
    }
}
