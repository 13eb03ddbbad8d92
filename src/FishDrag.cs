/*
 * Pans and zooms an orthographic camera from touches. With one finger, Update shifts a target
 * position Ori against the finger's movement and clamps it to bounds that depend on screen aspect
 * and zoom. LateUpdate then eases or snaps the camera to Ori. With two fingers, the change in
 * squared finger distance since a touch began drives orthographicSize down or up, staying near 4.5
 * to 8. The size when a finger lifts is kept in orthoEnd, and the camera settles to it once no
 * finger is down. canMove stops both updates.
 */
using UnityEngine;

public class FishDrag : MonoBehaviour
{
			
		public Camera _Camera;

		public float calX;
		public float calX2;

		public bool booo;
	
		private float limit;

		private Vector3 Ori;
	
		private Touch touch1;
		private Touch touch2;
	
		private float beganPo;
		private float endPo;
		private float ortho;
		private float yVelocity=0.0f;
	
		public float scaleY=5.1f;
		private float orthoEnd=7;
	
		public bool canMove=true;
	
		// Use this for initialization
		void Start ()
		{
				Ori = _Camera.transform.position;
		}

		private float screenRatio;
		private float calulate ()
		{
				screenRatio = (float)Screen.width / (float)Screen.height;
				// The horizontal limit grows as the view zooms in: at aspect 1.5 with calX 2,
				// calX2 0 and size 4.8, the result is 2 × 1.5 + 0 + 3.0 × 1.5 = 7.5.
				return calX * screenRatio + calX2 + (7.8f - _Camera.orthographicSize) * screenRatio;
		}

		private float calulateY ()
		{
				return scaleY - _Camera.orthographicSize;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (!canMove)
						return;

				if (Input.touchCount == 1) {
						if (!booo)
								booo = true;
						if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								Ori = _Camera.transform.position;
								Ori -= (Vector3)Input.GetTouch (0).deltaPosition  *0.3f;
								limit = calulate ();
								// This range is centred on x = 3, as the y range below is centred
								// on -3.7; zooming out resets Ori to that centre.
								Ori.x = Mathf.Clamp (Ori.x, -limit, 3 + (3 + limit));
		
								limit = calulateY ();
								Ori.y = Mathf.Clamp (Ori.y, -(limit + 3.7f) - 3.7f, limit);
						}

				} else if (Input.touchCount > 1) {
		
						if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began) {
								ortho = _Camera.orthographicSize;
								beganPo = (Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude;

						} else if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
								if ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude > beganPo) {
										float _point = Mathf.Abs ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude - beganPo);
										if (_Camera.orthographicSize > 4.5f) {
												// Fingers 100 px apart at the start and 200 px now
												// give √(40000 − 10000) ≈ 173, so the target size is
												// ortho − 0.87.
												_Camera.orthographicSize = Mathf.SmoothDamp (_Camera.orthographicSize, ortho - Mathf.Sqrt (_point) * 0.005f, ref yVelocity, Time.deltaTime * 10);
										
										}
								} else {
										float _point = Mathf.Abs ((Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude - beganPo);
										if (_Camera.orthographicSize < 8) {
												_Camera.orthographicSize = Mathf.SmoothDamp (_Camera.orthographicSize, ortho + Mathf.Sqrt (_point) * 0.005f, ref yVelocity, Time.deltaTime * 10);
												Ori.x = 3;
												Ori.y = -3.7f;
										}

								}
						}



						if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (1).phase == TouchPhase.Ended) {
								orthoEnd = Mathf.Clamp (_Camera.orthographicSize, 4.5f, 8);
						}

				} else {
						_Camera.orthographicSize = Mathf.SmoothDamp (_Camera.orthographicSize, orthoEnd, ref yVelocity, Time.deltaTime * 5);
				}	
		}
	
		void LateUpdate ()
		{
				if (!canMove)
						return;	
		
				// Offsets under 0.5 units are ignored. Until a single touch sets booo, the camera
				// jumps to Ori instead of lerping.
				if (Mathf.Abs (_Camera.transform.position.x - Ori.x) > 0.5f || Mathf.Abs (_Camera.transform.position.y - Ori.y) > 0.5f) {
						if (booo) {
								_Camera.transform.position = Vector3.Lerp (_Camera.transform.position, Ori, Time.deltaTime * 5);
						} else {
								_Camera.transform.position = Ori;
						}
				}
		}
	
		public void gggg ()
		{				
				Application.LoadLevelAsync ("guochang");
		}		
	
}
