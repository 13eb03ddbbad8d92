/*
 * Drags a camera sideways, vertically or both from single-touch movement. FixedUpdate turns the
 * touch delta into a target position Ori, and clamps its x to a limit derived from the aspect
 * ratio. LateUpdate then eases the camera toward that target and pins the undragged axes to their
 * start values.
 */
using UnityEngine;

public class WorldDrag : MonoBehaviour {

    public Transform _Camera;
    private float limit;

    private Vector3 Ori;
    private Vector3 staticPos;
    private float cY;
    private float cZ;

    public bool Horizontal = true;
    public bool Vertical = false;

    float scrollRate;
	// Use this for initialization
	void Start () {
        Ori = _Camera.position;
        cY = _Camera.position.y;
        cZ = _Camera.position.z;
        limit = calulate();

       // The speed factor grows with the distance from a 2560-pixel-wide screen. A width of 1920
       // gives 640 / 100 = 6.4, while 2560 itself gives 0 and is clamped up to 1.
       scrollRate= Mathf.Abs(Screen.width-2560) / 100f;
       scrollRate = Mathf.Clamp(scrollRate, 1, 10);
	}
	
    float calulate() {
        float w_h = (float)Screen.width/(float)Screen.height;
        // Wider screens get a smaller horizontal limit. At 16:9, w_h is about 1.78, so the limit
        // is about 17 - 9.61 = 7.39 units on either side of zero.
        float max = -5.405f * w_h + 17;

        return max;
    }


    void FixedUpdate()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                if (Horizontal && !Vertical)
                {
                    Ori = _Camera.position;
                    Ori.x -= Input.GetTouch(0).deltaPosition.x * 0.1f * scrollRate;
                    Ori.x = Mathf.Clamp(Ori.x, -limit, limit);
                }
                else if (!Horizontal && Vertical)
                {
                    Ori = _Camera.position;
                    Ori.y -= Input.GetTouch(0).deltaPosition.y * 0.1f * scrollRate;

                }
                else if (Horizontal && Vertical)
                {
                    Ori = _Camera.position;
                    Ori -= (Vector3)Input.GetTouch(0).deltaPosition * 0.1f * scrollRate;
                }


            }
        }
    }


    void LateUpdate()
    {
        if (Mathf.Abs(_Camera.position.x - Ori.x) > 0.01f 
            || Mathf.Abs(_Camera.position.y - Ori.y) > 0.01f )
        {
            // After easing, z is reset to its start value, and so is y unless Vertical is set, so
            // only the dragged axes end up moving.
            _Camera.position = Vector3.Slerp(_Camera.position, Ori, Time.deltaTime * 10);
            staticPos = _Camera.position;
            if (!Vertical)
            {
                staticPos.y = cY;
            }
            staticPos.z = cZ;
            _Camera.position = staticPos;
        }
    }
}
