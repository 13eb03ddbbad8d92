/*
 * Quantity picker for one RuleMoney1 offer, which DiamondView sets before Start runs. The quantity
 * changes through minus and plus buttons or typing, is kept within 1 to 9999, and the price,
 * diamond and bonus labels show the offer's fields multiplied by num. Buy starts a payment for the
 * total price with an id made of LogId and num joined by an underscore, then removes the view.
 */
using UnityEngine;

public class InputView : MonoBehaviour {

	public RuleMoney1 RuleMoney;
	UIInput inputText;
	/// <summary>
	/// Starts at 1; it becomes 0 only when the input is empty, which Buy refuses.
	/// </summary>
	int num=1;
	// Use this for initialization
	void Start () {
		Transform left=transform.FindChild("BackGround/Content/left");
		UIEventListener.Get(left.gameObject).onClick=Reduce;

		Transform right=transform.FindChild("BackGround/Content/right");
		UIEventListener.Get(right.gameObject).onClick=Plus;

		Transform button=transform.FindChild("BackGround/Button");
		UIEventListener.Get(button.gameObject).onClick=Buy;

		// NGUI finds ChangeBuyNum by this name, so renaming the method would break the link.
		EventDelegate eventDelegate=new EventDelegate(this,"ChangeBuyNum");
		inputText=transform.Find("BackGround/Content/middle").GetComponent<UIInput>();
		print("inputText:"+inputText.value); 
		inputText.onChange.Add(eventDelegate);
		// Run once so num matches whatever text the input starts with.
		ChangeBuyNum();


		Change();
	}

	/// <summary>
	/// 少买一点
	/// </summary>
	/// <param name="obj">Object.</param>
	void Reduce(GameObject obj)
	{
		// The minus button stops at 1.
		if(num<=1)
		{
			return;
		}
		num--;
		inputText.value=num+string.Empty;
		Change();
	}

	/// <summary>
	/// 多买一点
	/// </summary>
	/// <param name="obj">Object.</param>
	void Plus(GameObject obj)
	{
		if(num>=9999)
		{
			AlertHelper.ShowFloatAlert("购买数量请在1-9999之内");
			return;
		}
		num++;
		inputText.value=num+string.Empty;
		Change();
	}

	void Change()
	{
		// For example, SellPrice 6 and num 3 show 18; the diamond and bonus labels scale the same
		// way.
		transform.FindChild("BackGround/Button/Sprite/Label").GetComponent<UILabel>().text=RuleMoney.SellPrice*num+string.Empty;
		transform.FindChild("BackGround/Content/diamond/Label").GetComponent<UILabel>().text=RuleMoney.MoneyCount*num+string.Empty;
		transform.FindChild("BackGround/diamond/").gameObject.SetActive(RuleMoney.GiveCount>0);
		if(RuleMoney.GiveCount>0)
		{
			transform.FindChild("BackGround/diamond/Label").GetComponent<UILabel>().text=RuleMoney.GiveCount*num+string.Empty;
		}
	}

	void ChangeBuyNum()
	{
		int count = 0;
		// Empty input sets num to 0 and the labels show 0.
		if (inputText.value != string.Empty) {
		    count = int.Parse (inputText.value);
		    // Typed values out of range are clamped with an alert: 0 becomes 1 and 12000 becomes
		    // 9999.
		    if (count > 9999 || count < 1) {
		        AlertHelper.ShowFloatAlert ("购买数量请在1-9999之内");
			    if (count < 1) {
			        inputText.value = "1";
			        count = 1;
			    } else {
			        inputText.value = "9999";
			        count = 9999;
			    }
		    }
		    num = count;
				Change ();
		}else
		{
			num=0;
			Change();
		}
	}

	void Buy(GameObject obj)
	{
		// Blocks purchase while the input is empty.
		if(num==0)
		{
			AlertHelper.ShowFloatAlert("请输入要购买的数量");
			return;
		}
		// For example, LogId 3 with num 4 sends the id "3_4" and SellPrice*4 as the price.
		GamePay.GetInstance().StartPay(RuleMoney.SellPrice*num+string.Empty,RuleMoney.LogId+"_"+num);
        CloseView(null);
	}

	void CloseView (GameObject obj)
	{
		GameObject goldView = GameObject.Find ("InputView");
		if (goldView != null) {
			Destroy (goldView);
		}	
	}
}
