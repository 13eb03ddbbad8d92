/*
 * Progress bar whose slider eases toward Process, with the label showing the current value as a
 * whole percent.
 */
using UnityEngine;

public class StartSlider : MonoBehaviour
{
    public UISlider slider;
    public UILabel label;

    private float process;

    public float Process
    {
        get { return process; }
        set
        {
            process = value;
            _time = Time.time;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (slider == null)
        {
            slider = GetComponent<UISlider>();
        }
    }

    private float _time;

    // Update is called once per frame
    void Update()
    {
        if (slider != null)
        {
            label.text = ((int)(slider.value * 100)).ToString() + "%";
            // Setting Process resets _time, so t = (now - _time) * 0.3 reaches 1 about 3.3 s
            // later, when the value equals the target.
            slider.value = Mathf.SmoothStep(slider.value, process, (Time.time - _time) * 0.3f);
        }
    }
}
