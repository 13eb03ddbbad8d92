/*
 * Builds a paged view of the turntable chest rewards, 15 per page, with one toggle per page. Each
 * chest icon loads into the textures in page order, and the first toggle starts highlighted. After
 * a drag, DragFinished highlights the toggle whose index matches the centered page.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotaryProps : MonoBehaviour {

	public GameObject propsCell;
	public GameObject toggle;
	public UIGrid rootGrid;
	public UIGrid toggleGrid;
	public UICenterOnChild rootCenter;
	public UIScrollView scrollView;

	// Use this for initialization
	void Start () {
		List<RuleTurntableChest> chests = RuleData.GetInstance().GetTurntableChest();
		List<UITexture> list = new List<UITexture>();
		// For example, 31 chests give (30)/15 = 2, so there are three pages. With no chests, -1/15
		// truncates to 0, so one page is still built.
		int lastPage = (chests.Count - 1) / 15;
		for (int i = 0; i < lastPage + 1; i++) {
			GameObject page = NGUITools.AddChild(rootGrid.gameObject,propsCell);
			GameObject toogle = NGUITools.AddChild(toggleGrid.gameObject,toggle);
			list.AddRange(page.GetComponentsInChildren<UITexture>());
			if (i == 0) {
				toogle.transform.GetChild(0).GetComponent<UISprite>().enabled = true;
			}
			// The page name is its index, so DragFinished can parse it to choose the toggle.
			page.name = i.ToString();
		}
		for (int i = 0; i < chests.Count; i++) {
			AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetGoodsIcon(chests[i].RewardCode,chests[i].ItemType),list[i],180,0);
		}
		rootCenter.onFinished = DragFinished;
	}

	void DragFinished()
	{
		for (int i = 0; i < toggleGrid.transform.childCount; i++) {
			toggleGrid.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().enabled = false;
		}
		toggleGrid.transform.GetChild(int.Parse(rootCenter.centeredObject.name)).GetChild(0).GetComponent<UISprite>().enabled = true;
	}
}
