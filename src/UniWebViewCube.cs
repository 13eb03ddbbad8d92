/*
 * Measures the time from start to each hit on the object named Target and passes that elapsed time
 * to the web view demo.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	public UniWebDemo webViewDemo;
	
	private float startTime;
	private bool firstHit = true;
	
	void Start () {
		// 在游戏开始时记录当前Unity真实的事件。
		startTime = Time.time;
	}
	
	void OnCollisionEnter(Collision col){
		// 当球体碰撞时，将碰撞发生的时间传递给我们的Web View，然后显示一段JavaScript弹出框。
		// 注意firstHit风格，我们仅在UniWebView启动过后弹出框一次。
		if (col.gameObject.name == "Target"){
			webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
			firstHit = false;
		}
	}

}
