using UnityEngine;

public class PlayerHUD:MonoBehaviour {
	private UILabel nameLabel;
	private Vector3 pos;
	private Vector3 real;
	private int UIWidth;
	private int UIHeight;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(nameLabel!=null){
			pos = Camera.main.WorldToScreenPoint (this.gameObject.transform.position+Vector3.up*2.7f);
			//先是计算出该对象相对屏幕的位置比例
			//让比例去乘以UI的宽高
			real.x = (pos.x/Screen.width-0.5f)*UIWidth;
			real.y = (pos.y/Screen.height-0.5f)*UIHeight;
			real.z = 0;
			nameLabel.transform.localPosition = real;
		}
	}
	/// <summary>
	/// initializes the name label.
	/// </summary>
	/// <param name="name">名字.</param>
	/// <param name="width">宽度.</param>
	/// <param name="height">高度</param>
	public void HUDInit(string name,int width,int height,bool own=false){
		nameLabel = NGUITools.AddChild(GameObject.Find("UI Root"),Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject+"HUD")).GetComponent<UILabel>();
		nameLabel.text = name;
		// The local player's label is tinted to stand out from others.
		if(own){
			nameLabel.color=SceneSingleInstance.GetInstance().GetColor(255,249,75,255);
		}
		UIWidth=width;
		UIHeight=height;
	}
}
