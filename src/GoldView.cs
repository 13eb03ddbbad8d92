/*
 * Coin shop, laid out like the diamond shop but built from RuleGold rows and paid for with in-game
 * diamonds. LoadInfo clears the grid and rebuilds it without the hidden LogIds. Buy stores the
 * chosen row in buyGold and, for rows that need Money, either offers to open the diamond shop or
 * asks for confirmation. ConfirmBuy sends the purchase; BuyBack refreshes balances and, for a
 * limited row, adds its LogId to logIdStr and rebuilds the grid so that row is gone.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GoldView : MonoBehaviour
{
		/// <summary>
		/// Comma-separated LogIds to hide: set from the service result, then extended by BuyBack
		/// after each limited purchase.
		/// </summary>
		private string logIdStr;
		private RuleGold buyGold;

		// Use this for initialization
		void Start ()
		{
				ShowMoney ();
		        PayService.CtosAction (1, 2, 0, LoadInfo);
		}

		private void ShowMoney ()
		{
				transform.Find ("Top/Down/diamond/Label").GetComponent<UILabel> ().text = UserData.Instance ().OwnerInfo.Player.PlayerMoney + string.Empty;
				transform.Find ("Top/Down/coin/Label").GetComponent<UILabel> ().text = UserData.Instance ().OwnerInfo.Player.PlayerGold + string.Empty;
		}

		private void LoadInfo (object obj)
		{
				Transform grid = transform.Find ("Top/Down/Scroll View/Grid");
				// Destroy waits until the end of the frame, so childCount stays fixed during the
				// loop and i reaches every old cell.
				for (int i = 0; i<grid.transform.childCount; i++) {
						Destroy (grid.transform.GetChild (i).gameObject);
				}
				List<RuleGold> gold = RuleData.GetInstance ().GetGolds ();
				logIdStr = obj as string;
				List<int> ids = new List<int> ();

				if (!string.IsNullOrEmpty (logIdStr)) {
						string[] strs = logIdStr.Split (',');

						foreach (var item in strs) {
								ids.Add (int.Parse (item));
						}
				}

				gold = gold.Where (c => !ids.Contains (c.LogId)).ToList ();

				GameObject containerPrefab = Resources.Load ("Prefab/Charge/GoldContainer") as GameObject;
				GameObject goldPrefab = Resources.Load ("Prefab/Charge/GoldCell") as GameObject;
		
			

						for (int i = 0; i < (int)Mathf.Ceil (gold.Count/3f); i++) {
							
						

								GameObject container = NGUITools.AddChild (grid.gameObject, containerPrefab);
								container.transform.localPosition = new Vector3 (1694 * i, 0);
								int n = i * 3 + 3;
								if (n > gold.Count) {
										n = gold.Count;
								}
								int j = 0;
								for (int m=i*3; m<n; m++) {
										GameObject goldPer = NGUITools.AddChild (container.gameObject, goldPrefab);
										goldPer.transform.localPosition = new Vector3 (515 * j -515, 0);
										goldPer.transform.FindChild ("TopTitle/Label").GetComponent<UILabel> ().text = gold [m].GoldCount + string.Empty;
										goldPer.transform.FindChild ("Value").gameObject.SetActive (gold [m].GiveCount > 0);
										goldPer.transform.FindChild ("Value/sum").GetComponent<UILabel> ().text = gold [m].GiveCount + string.Empty;
										goldPer.transform.FindChild ("once").gameObject.SetActive (gold [m].LimitCount > 0);
										UITexture img = goldPer.transform.FindChild ("img").GetComponent<UITexture>();
								AsyncImageDownload.Instance.SetAsyncImage (ImageRes.GetGoldIcon (gold [m].LogId + string.Empty), img, true);
										Transform button = goldPer.transform.FindChild ("Button");
										goldPer.transform.FindChild ("Button/Label").GetComponent<UILabel> ().text = gold [m].SellPrice + string.Empty;
										Param param = button.gameObject.AddComponent<Param> ();
										param.data = gold [m];
										UIEventListener.Get (button.gameObject).onClick = Buy;
										j++;
								}

						}
				
		}

		private void Buy (GameObject obj)
		{
				RuleGold ruleGold = obj.GetComponent<Param> ().data as RuleGold;

				
				buyGold = ruleGold;

				// Only rows whose NeedType is "Money" are handled; any other value shows nothing.
				if (ruleGold.NeedType == "Money") {
						// The low-funds alert shows only when the price is strictly above the
						// balance; an equal balance goes on to the confirm alert.
						if (ruleGold.SellPrice > UserData.Instance ().OwnerInfo.Player.PlayerMoney) {
					AlertHelper.ShowAlert("您的钻石不足，是否充值？", ShowPayView, null);
								return;
						}

				AlertHelper.ShowAlert("您是否要花费" + ruleGold.SellPrice +  "钻石购买金币吗？", ConfirmBuy, null);
				}
		}

    /// <summary>
    /// 这里不能直接购买，有可能需要飘窗提示花费某些道具
    /// 需要传过去一个回调委托，才能执行后面的操作
    /// </summary>

	private void ConfirmBuy()
	{
        // Relies on buyGold having been set by Buy before this confirm callback runs.
        PayService.CtosAction(2, 0, buyGold.LogId, BuyBack);
	}

	//转到充钻界面
	private void ShowPayView()
	{
		// Swaps this view for Charge_Diamond under the name BuyDiamondView, the name
		// DiamondView.CloseView looks for.
		GameObject buyGoldView = GameObject.Find ("BuyGoldView");
		if (buyGoldView != null) {
			Destroy (buyGoldView);
		}
		GameObject goldContainer = Resources.Load ("Prefab/Charge/Charge_Diamond") as GameObject;
		GameObject root = GameObject.Find ("UI Root");
		GameObject goldView = NGUITools.AddChild (root, goldContainer);
		goldView.name = "BuyDiamondView";

	}

	//购买成功执行的委托
	private void BuyBack(object obj)
	{
		ShowMoney ();
		if (buyGold != null) {
			if (buyGold.LimitCount > 0) {
				// A comma is added only when the string already has ids: "" becomes "12", and "12"
				// becomes "12,15".
				if (!string.IsNullOrEmpty (logIdStr)) {
					logIdStr += ",";
				}
				logIdStr += buyGold.LogId;
				LoadInfo (logIdStr);
			}
		}
		
		GameObject mainView = GameObject.Find ("UI Root");
		if (mainView != null) {
			MainView task = mainView.GetComponent<MainView> ();
			if (task != null) {
				// Refreshes the money and gold shown on MainView.
				task.ChangeMoneyGold ();
			}
		}
	}
}
