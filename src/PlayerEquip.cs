/*
 * Swaps sprites on the player's hair, eye and foot renderers, picking sprites from atlases loaded
 * through Resources whose names contain a part prefix plus a model string. Start must run before
 * any Change call, because it loads the four atlases and finds each renderer by an absolute scene
 * path. Each Change method filters an atlas with LINQ and assigns the first match to the renderer
 * found in Start.
 */
using UnityEngine;
using System.Linq;

public class PlayerEquip:MonoBehaviour {
	private Sprite[] my_bodyEquip;
	private Sprite[] my_footEquip;
	private Sprite[] my_handEquip;
	private Sprite[] my_headEquip;
	
	//身体要换得部分
	private SpriteRenderer myS_hair;//发型
	private SpriteRenderer myS_eye;//眼睛
	private SpriteRenderer myS_face;//眼部和发型整体
	
	private SpriteRenderer myS_body;//身体躯干与眼变化部分
	private SpriteRenderer myS_neck;//脖子
	private SpriteRenderer myS_LH01;//左手小臂
	private SpriteRenderer myS_RH01;//右手小臂
	private SpriteRenderer myS_LF01;//左脚小臂
	private SpriteRenderer myS_RF01;//右脚小臂

	public string model;

	void Start () {
		//加载装备图集资源
		my_bodyEquip=Resources.LoadAll<Sprite>("Atlas/body");
		my_headEquip=Resources.LoadAll<Sprite>("Atlas/head");
		my_footEquip=Resources.LoadAll<Sprite>("Atlas/Foot");
		my_handEquip=Resources.LoadAll<Sprite>("Atlas/Hand");
		//身体部件
		myS_hair=GameObject.Find("/PlayerMove/Player/Face/Face_Side/S_face/S_hair").GetComponent<SpriteRenderer>();
		myS_eye=GameObject.Find("/PlayerMove/Player/Face/Face_Side/S_face/S_eye").GetComponent<SpriteRenderer>();
		myS_face=GameObject.Find("/PlayerMove/Player/Face/Face_Side/S_face").GetComponent<SpriteRenderer>();
		myS_body=GameObject.Find("/PlayerMove/Player/Body/Body_Side/S_body").GetComponent<SpriteRenderer>();
		myS_neck=GameObject.Find("/PlayerMove/Player/Body/Body_Side/S_body/S_neck").GetComponent<SpriteRenderer>();
		myS_LH01=GameObject.Find("/PlayerMove/Player/Body/Body_Side/S_body/S_LH/hand_c_L01").GetComponent<SpriteRenderer>();
		myS_RH01=GameObject.Find("/PlayerMove/Player/Body/Body_Side/S_body/S_RH/hand_c_R01").GetComponent<SpriteRenderer>();
		myS_LF01=GameObject.Find("/PlayerMove/Player/Foot/Foot_Side/S_LF/foot_c_L01").GetComponent<SpriteRenderer>();
		myS_RF01=GameObject.Find("/PlayerMove/Player/Foot/Foot_Side/S_RF/foot_c_R01").GetComponent<SpriteRenderer>();
	}
	public void ChangeHair(string model){
		// Contains matches substrings, so model "1" also matches a name like hair_10; the first
		// match in atlas order wins, and no match makes index 0 throw.
		Sprite[] hairModel=my_headEquip.Where(w=>w.name.Contains("hair_"+model)).ToArray();
		myS_hair.sprite=hairModel[0];
	}
	public void ChangeEye(string model){
		Sprite[] eyeModel=my_headEquip.Where(w=>w.name.Contains("eye_"+model)).ToArray();
		myS_eye.sprite=eyeModel[0];
	}
	public void ChangeBody(string model){
	}
	public void ChangeHand(string model){

	}
	public void CHangeFoot(string model){

		// Left and right sprites are filtered separately by their _L01 and _R01 suffixes, so the
		// foot atlas needs both for a model.
		Sprite[] leftFootModel=my_footEquip.Where(w=>w.name.Contains("foot_"+model+"_L01")).ToArray();
		Sprite[] rightFootModel=my_footEquip.Where(w=>w.name.Contains("foot_"+model+"_R01")).ToArray();
		myS_LF01.sprite=leftFootModel[0];
		myS_RF01.sprite=rightFootModel[0];
	}
	void Update () {
	
	}
	
}
