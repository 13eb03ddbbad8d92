/*
 * Diamond shop. Start fills the diamond and coin labels, wires the close button and calls
 * PayService with LoadInfo as the callback. LoadInfo builds the offer grid three cells per page,
 * leaving out any LogId listed in the string the callback returns. Buy either closes the shop and
 * starts payment directly for an offer with LimitCount above 0, or opens InputView so the user can
 * choose a quantity.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DiamondView : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
				ShowMoney ();
				Transform backButt = transform.Find ("Top/close");
				UIEventListener.Get (backButt.gameObject).onClick = CloseView;
		        PayService.CtosAction (1, 1, 0, LoadInfo);
		}

		private void ShowMoney ()
		{
				transform.Find ("Top/Down/diamond/Label").GetComponent<UILabel> ().text = UserData.Instance ().OwnerInfo.Player.PlayerMoney + string.Empty;
				transform.Find ("Top/Down/coin/Label").GetComponent<UILabel> ().text = UserData.Instance ().OwnerInfo.Player.PlayerGold + string.Empty;
		}

		private void LoadInfo (object obj)
		{
				Transform grid = transform.Find ("Top/Down/Scroll View/Grid");
                // Rule rows are copied into RuleMoney1 with the same seven fields, so the grid,
                // Buy and InputView all work with one type.
                List<RuleMoney1> money = new List<RuleMoney1>();
                if ("mitemex".Contains("mitemex"))
                {
                    List<RuleMoney> temp = RuleData.GetInstance().GetMoneys();
                    foreach (var item in temp)
                    {
                        money.Add(new RuleMoney1()
                        {
                            GiveCount = item.GiveCount,
                            LimitCount = item.LimitCount,
                            LogFlag = item.LogFlag,
                            LogId = item.LogId,
                            MoneyCount = item.MoneyCount,
                            SellPrice = item.SellPrice,
                            Sort = item.Sort,
                        });
                    }
                }
                else
                {
                    List<RuleMoneyMitemex> temp = RuleData.GetInstance().GetMoneyDishuns();
                    foreach (var item in temp)
                    {
                        money.Add(new RuleMoney1()
                        {
                            GiveCount = item.GiveCount,
                            LimitCount = item.LimitCount,
                            LogFlag = item.LogFlag,
                            LogId = item.LogId,
                            MoneyCount = item.MoneyCount,
                            SellPrice = item.SellPrice,
                            Sort = item.Sort,
                        });
                    }
                }
                // A null or non-string result leaves ids empty, so no offer is filtered out.
                string str = obj as string;
                List<int> ids = new List<int>();

                if (!string.IsNullOrEmpty(str))
                {
                    string[] strs = str.Split(',');

                    foreach (var item in strs)
                    {
                        ids.Add(int.Parse(item));
                    }
                }

                // For example, a result of "1,5" hides the offers whose LogId is 1 or 5.
                money = money.Where(c => !ids.Contains(c.LogId)).ToList();

				GameObject containerPrefab = Resources.Load ("Prefab/Charge/GoldContainer") as GameObject;
				GameObject diamondPrefab = Resources.Load ("Prefab/Charge/DiamondCell") as GameObject;
                  
					// Page count is the offer count divided by 3 and rounded up, so 7 offers give
					// 3 pages; pages sit 1694 units apart on x.
					for (int i = 0; i < (int)Mathf.Ceil( (money.Count) / 3f); i++) {

						GameObject container = NGUITools.AddChild (grid.gameObject, containerPrefab);
						container.transform.localPosition = new Vector3 (1694 * i , 0);
						// n stops at the offer count, so with 7 offers the third page runs m from
						// 6 to 7 and holds one cell.
						int n = i * 3 + 3;
						if (n > money.Count) {
								n = money.Count;
						}
						int j = 0;
						for (int m=i*3; m<n; m++) {
								GameObject diamond = NGUITools.AddChild (container.gameObject, diamondPrefab);
								// j runs 0 to 2, giving x values of -515, 0 and 515 around the
								// page's centre.
								diamond.transform.localPosition = new Vector3 (515 * j -515, 0);
								diamond.transform.FindChild ("TopTitle/Label").GetComponent<UILabel> ().text = money [m].MoneyCount + string.Empty;
								// The bonus block shows only when GiveCount > 0, and the once
								// badge only when LimitCount > 0.
								diamond.transform.FindChild ("Value").gameObject.SetActive (money [m].GiveCount > 0);
								diamond.transform.FindChild ("Value/sum").GetComponent<UILabel> ().text = money [m].GiveCount + string.Empty;
								diamond.transform.FindChild ("once").gameObject.SetActive (money [m].LimitCount > 0);
								UITexture img = diamond.transform.FindChild ("img").GetComponent<UITexture>();
						AsyncImageDownload.Instance.SetAsyncImage (ImageRes.GetMoneyIcon (money [m].LogId + string.Empty), img, true);
								Transform button = diamond.transform.FindChild ("Button");
								diamond.transform.FindChild ("Button/Label").GetComponent<UILabel> ().text = money [m].SellPrice + string.Empty;
								Param param = button.gameObject.AddComponent<Param> ();
								// The Param carries the offer so Buy can read it back from the
								// clicked button.
								param.data = money [m];
								UIEventListener.Get (button.gameObject).onClick = Buy;
								j++;
						}
				}

		}

		/// <summary>
		/// 关闭界面
		/// </summary>
		/// <param name="obj"></param>
		private void CloseView (GameObject obj)
		{
				// BuyDiamondView is the name GoldView.ShowPayView gives this view; world drag on
				// MainView is turned back on after it is removed.
				GameObject goldView = GameObject.Find ("BuyDiamondView");
				if (goldView != null) {
						Destroy (goldView);
				}
				GameObject mainView = GameObject.Find ("UI Root");
				if (mainView != null) {
						MainView task = mainView.GetComponent<MainView> ();
						if (task != null) {
								task.OpenWorldDrag (true);
						}
				}
		}

		private void Buy (GameObject obj)
		{
				RuleMoney1 ruleMoney = obj.GetComponent<Param> ().data as RuleMoney1;
				// A limited offer is paid at its single price with no quantity; any other offer
				// opens the quantity view.
				if (ruleMoney.LimitCount > 0) {
						CloseView (null);
						GamePay.GetInstance ().StartPay (ruleMoney.SellPrice + string.Empty, ruleMoney.LogId + string.Empty);
				} else {
						GameObject goldContainer = Resources.Load ("Prefab/Charge/InputMoney") as GameObject;
						GameObject root = GameObject.Find ("UI Root");
						GameObject goldView = NGUITools.AddChild (root, goldContainer);
						goldView.name = "InputView";

		
						InputView inputView = goldView.GetComponent<InputView> ();
						// RuleMoney is set right after AddChild, before InputView's Start runs and
						// reads it.
						inputView.RuleMoney = ruleMoney;
				}
		}
}
