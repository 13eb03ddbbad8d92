/*
 * Turns touches into a target camera position, Ori, and a target orthographic size, but only while
 * the scene singleton's touchRoom flag is set. LateUpdate then eases the camera toward Ori. Two
 * fingers zoom relative to the size and squared spacing recorded when a finger lands, and one
 * finger drags. With no touch, the size drifts back to orthoEnd and Ori is clamped.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour {
	public Camera camera;

	private Touch touch1;
	private Touch touch2;
	private float beganPo;
	private float endPo;
	/// <summary>
	/// ortho is the size when the pinch began; orthoEnd is the resting size the camera eases back
	/// to.
	/// </summary>
	private float ortho;
	private float orthoEnd;
	private float yVelocity = 0.0F;
	private Vector3 Ori;
	private Vector3 pos;
	private Vector3 CameraOri;

	void Start () {
		Ori = camera.transform.position;
		orthoEnd = camera.orthographicSize;
		endPo = 0;
	}

	void Update () {
		if (SceneSingleInstance.GetInstance().touchRoom == false) {
			return;
		}

		if (Input.touchCount > 1) {
			if (Input.GetTouch (0).phase == TouchPhase.Began
			    || Input.GetTouch (1).phase == TouchPhase.Began) {
				ortho = camera.orthographicSize;
				// The spacing is stored squared. The move branch takes the square root of the
				// change instead.
				beganPo = (Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude;
			} else if (Input.GetTouch (0).phase == TouchPhase.Moved 
			           || Input.GetTouch (1).phase == TouchPhase.Moved) {
				if ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude > beganPo) {
					// Spreading the fingers lowers the size. Example: a start of 10000 and a
					// current value of 40000 give sqrt(30000) ≈ 173, times 0.005 ≈ 0.87 below
					// ortho. This applies only while the size is above 2.
					float Po1 = Mathf.Abs ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude - beganPo);
					if (camera.orthographicSize > 2) {
						camera.orthographicSize = Mathf.SmoothDamp (camera.orthographicSize, ortho - Mathf.Sqrt (Po1) * 0.005f, ref yVelocity, Time.deltaTime * 10); 
					} 
				} else {
					float Po1 = Mathf.Abs ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude - beganPo);
					// Closing the fingers raises the size by the same formula, but only while the
					// size is below 13.
					if (camera.orthographicSize < 13) {
						camera.orthographicSize = Mathf.SmoothDamp (camera.orthographicSize, ortho + Mathf.Sqrt (Po1) * 0.005f, ref yVelocity, Time.deltaTime * 10);
					}
				}
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended
			    || Input.GetTouch (1).phase == TouchPhase.Ended) {
				// Pinching can reach about 2 to 13, but the resting size is clamped to 3 to 10, so
				// the no-touch branch pulls the size into that range.
				orthoEnd = Mathf.Clamp (camera.orthographicSize, 3.0f, 10.0f);
				// The finger left down pans from here on, as if it had just landed.
				CameraOri = camera.transform.position;
				this.pos = Camera.main.ScreenToWorldPoint (Input.GetTouch (Input.GetTouch (0).phase == TouchPhase.Ended ? 1 : 0).position);
			}
		} else if (Input.touchCount == 1) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				CameraOri = camera.transform.position;
				this.pos = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			} else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				// The target is the camera start plus the world offset between where the finger
				// landed and where it is now. World points come from Camera.main, not from the
				// camera field.
				Ori = CameraOri + (pos - Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position));
			}
		} else {
			camera.orthographicSize = Mathf.SmoothDamp (camera.orthographicSize, orthoEnd, 
			                                            ref yVelocity, Time.deltaTime * 5); 
			// Clamping happens only with no finger down, so a drag can pass these bounds until
			// release.
			Ori.x = Mathf.Clamp(Ori.x, -13 ,13);
			Ori.y = Mathf.Clamp(Ori.y, -10, 5);
		}

	}

	void LateUpdate () {
		// The camera moves only while x or y differs by more than 0.01. The z of Ori is taken from
		// the start position.
		if (Mathf.Abs(this.camera.transform.position.x - Ori.x) > 0.01f || Mathf.Abs(this.camera.transform.position.y - Ori.y) > 0.01f) {
			camera.transform.position = Vector3.Slerp (camera.transform.position, Ori, Time.deltaTime * 7);
		}
	}
}
