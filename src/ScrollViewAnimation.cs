/*
 * Calls each ScrollObject's State every frame while scroll is true; InitScrollItems collects all
 * of them into one multicast delegate.
 */
using UnityEngine;

public class ScrollViewAnimation : MonoBehaviour {
	
	public delegate void ScrollStatusDelegate();
	
	public ScrollStatusDelegate scrollStatusDelegate;
	
	private UIScrollView scrollView;
	private float downPos;
	private Vector2 localPos;
	private float upPos = -250;
	
	public bool scroll=false;
	

	// Use this for initialization
	void Start () {
		scrollView = GetComponent<UIScrollView>();
	}
	
	public void InitScrollItems(Transform trans){
		for (int i = 0; i < trans.childCount; i++) {
			scrollStatusDelegate += trans.GetChild(i).GetChild(0).GetComponent<ScrollObject>().State;
		}
	}
	
	//重置状态委托
	public void ResetScrollStatusDelegate(){
		// Clearing this stops Update from calling items that are about to be destroyed.
		scrollStatusDelegate = null;
		scroll = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(scroll){
			scrollStatusDelegate();//项目之间滚动 状态调整  widget.depth
		}
	}
}
