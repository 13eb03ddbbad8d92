/*
 * Runs a prize wheel. Start asks TurntableService for the remaining spin counts and shows either
 * the free button or the start button. A click on Center requests a spin, plays the Rotary_1
 * animation and, every frame while isTurn is true, copies the wheel angle into the middle sprite
 * and label. RotaryResponse forwards to ResetMiddle, which moves the won item into the first slot,
 * and to StopRotary, which opens the reward dialog using that slot's label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotaryManager : MonoBehaviour {

	public Transform rotaryFree;
	public Transform rotaryStart;
	public Transform circle;
	public Transform middle;
	public Transform lights;

	public BoxCollider2D colliderMask;

	public GameObject rotaryDialog;
	public GameObject rotaryProps;

	public UISprite middleSprite;
	public UILabel middleLabel;
	public UISprite[] DZPSprites;

	public bool isTurn;

	TurntableInfoResponse turntableInfo;
	TurnRewardResponse turnRewardResponse;

	UISprite targetSprite;

	/// <summary>
	/// Both counts come from the two parts of the info response body.
	/// </summary>
	int restNum;
	int restSum;

	// Use this for initialization
	void Start () {
		TurntableService.CtosAction(1,GetInfoResponse);
		UIEventListener.Get(transform.GetChild(0).Find("Center").gameObject).onClick = CenterClickResponse;
	}

	void GetInfoResponse(object obj)
	{
		turntableInfo = obj as TurntableInfoResponse;
		// Body holds two integers joined by '_'; for example "3_120" gives restNum 3 and restSum
		// 120. A body without '_' or with non-numeric parts makes the parse throw.
		string[] counts = turntableInfo.Body.Split(new char[]{'_'});
		restNum = int.Parse(counts[0]);
		restSum = int.Parse(counts[1]);
		RotartButtonInit();
	}

	void RotartButtonInit()
	{
		// With restNum at 5 the free button is shown. Any other value shows the start button, with
		// restNum out of 5 on one child label and restSum on another.
		if (restNum == 5) {
			rotaryFree.gameObject.SetActive(true);
			rotaryStart.gameObject.SetActive(false);
		}
		else {
			rotaryStart.gameObject.SetActive(true);
			rotaryFree.gameObject.SetActive(false);
			rotaryStart.GetChild(0).GetComponent<UILabel>().text = "今日剩余次数 " + restNum + "/5";
			rotaryStart.GetChild(1).GetChild(0).GetComponent<UILabel>().text = restSum.ToString();
		}
	}

	void CenterClickResponse(GameObject obj)
	{
		TurntableService.CtosAction(2,CenterResponse);
	}

	void CenterResponse(object obj)
	{
		// The mask stays enabled until StopRotary, so it covers the whole spin. Info is requested
		// again so the counts on the buttons refresh.
		colliderMask.enabled = true;
		turnRewardResponse = obj as TurnRewardResponse;
		middle.GetComponent<Animator>().Play("Rotary_1");
		StartCoroutine(ChangeMiddleItem());
		TurntableService.CtosAction(1,GetInfoResponse);
	}

	IEnumerator ChangeMiddleItem()
	{
		isTurn = true;
		// Polls the wheel's z angle once per frame while isTurn is true, and each range maps to
		// one of the eight DZPSprites; for example z = 100 picks index 2. The last branch takes
		// every angle the earlier ranges miss, including exact edges such as 20 or 70.
		while (isTurn){
			if (middle.transform.localRotation.eulerAngles.z > 344 || middle.transform.localRotation.eulerAngles.z < 20){
				MiddleItemInit(DZPSprites[0].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 20 && middle.transform.localRotation.eulerAngles.z < 70){
				MiddleItemInit(DZPSprites[1].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 70 && middle.transform.localRotation.eulerAngles.z < 110){
				MiddleItemInit(DZPSprites[2].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 110 && middle.transform.localRotation.eulerAngles.z < 160){
				MiddleItemInit(DZPSprites[3].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 160 && middle.transform.localRotation.eulerAngles.z < 210){
				MiddleItemInit(DZPSprites[4].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 210 && middle.transform.localRotation.eulerAngles.z < 252){
				MiddleItemInit(DZPSprites[5].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 252 && middle.transform.localRotation.eulerAngles.z < 304){
				MiddleItemInit(DZPSprites[6].spriteName);
			}
			else if (middle.transform.localRotation.eulerAngles.z > 304 || middle.transform.localRotation.eulerAngles.z < 344){
				MiddleItemInit(DZPSprites[7].spriteName);
			}
			yield return 0;
		}
	}

	public void StopRotary()
	{
		// Turns off the input mask that CenterResponse turned on.
		colliderMask.enabled = false;

		if (turnRewardResponse != null) {
			// The dialog's icon label copies targetSprite's label, so ResetMiddle must already
			// have set targetSprite. The dialog's button runs ResetMiddle again when clicked.
			GameObject dialog = NGUITools.AddChild(transform.root.gameObject,rotaryDialog);
			UITexture icon = dialog.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<UITexture>();
			SetStar(dialog.transform.GetChild(2).GetChild(0).Find("Grid").GetComponent<UIGrid>(),RuleData.GetInstance().GetTurntableChestGood(turnRewardResponse.LinkBody.Body));
			AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetGoodsIcon(turnRewardResponse.Body[0].ItemCode,turnRewardResponse.Body[0].ItemType),icon,180,0);
			icon.MakePixelPerfect();
			icon.transform.GetChild(0).GetComponent<UILabel>().text = targetSprite.transform.GetChild(0).GetComponent<UILabel>().text;
			dialog.transform.GetChild(2).GetChild(1).GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(ResetMiddle));
		}
	}

	/// <summary>
	/// starNum 0 shows star "1"; 1 shows "2" and "3", sets cellWidth to 35 and enables the grid; 2
	/// shows all three. Any other value changes nothing.
	/// </summary>
	public void SetStar(UIGrid grid,int starNum)
	{
		if (starNum == 0) {
			grid.transform.Find("1").gameObject.SetActive(true);
		}
		else if (starNum == 1) {
			grid.transform.Find("2").gameObject.SetActive(true);	
			grid.transform.Find("3").gameObject.SetActive(true);
			grid.cellWidth = 35;
			grid.enabled = true;
		}
		else if (starNum == 2) {
			grid.transform.Find("1").gameObject.SetActive(true);	
			grid.transform.Find("2").gameObject.SetActive(true);
			grid.transform.Find("3").gameObject.SetActive(true);
		}
	}

	public void ResetMiddle()
	{
		if (turnRewardResponse != null) {
			// change position label
			UISprite first = middle.GetChild(0).GetComponent<UISprite>();
			// Swaps the sprite name and label text between middle's first child and the child
			// named by LinkBody.Body, so the won item ends up in the first slot. If Body names no
			// child, Find returns null and GetComponent throws.
			UISprite won = middle.Find(turnRewardResponse.LinkBody.Body).GetComponent<UISprite>();
			string swap = won.spriteName;
			won.spriteName = first.spriteName;
			first.spriteName = swap;

			swap = won.transform.GetChild(0).GetComponent<UILabel>().text;
			won.transform.GetChild(0).GetComponent<UILabel>().text  = first.transform.GetChild(0).GetComponent<UILabel>().text;
			first.transform.GetChild(0).GetComponent<UILabel>().text = swap;
			targetSprite = first;
		}
	}

	public void MiddleItemInit(string code)
	{
		// Skips the work when the sprite is unchanged, since the coroutine calls this every frame.
		// A code outside the eight listed changes the sprite but keeps the previous label.
		if (middleSprite.spriteName != code) {
			middleSprite.spriteName = code;
			middleSprite.MakePixelPerfect();
			if(code == "Rotary_DZP001"){
				middleLabel.text = "50";
			}
			else if(code == "Rotary_DZP002"){
				middleLabel.text = "5000";
			}
			else if(code == "Rotary_DZP003"){
				middleLabel.text = "100";
			}
			else if(code == "Rotary_DZP004"){
				middleLabel.text = "服饰";
			}
			else if(code == "Rotary_DZP005"){
				middleLabel.text = "1000";
			}
			else if(code == "Rotary_DZP006"){
				middleLabel.text = "200";
			}
			else if(code == "Rotary_DZP007"){
				middleLabel.text = "2000";
			}
			else if(code == "Rotary_DZP008"){
				middleLabel.text = "家具";
			}
		}
	}

	public void CloseRotary()
	{
		// Closing re-enables the first WorldDrag found in the scene.
		FindObjectOfType<WorldDrag>().enabled = true;
	}

	public void CreateProps()
	{
		NGUITools.AddChild(transform.root.gameObject,rotaryProps);
	}

}
