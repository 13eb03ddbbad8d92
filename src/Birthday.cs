/*
 * Lets the player pick a month and a day from popup lists built from the DateNum prefab. The
 * choices are kept in y and r, and a title and description matched to that date are shown.
 * ShowDateYue and ShowDateRi open a list whose entries click through to ChooseYue and ChooseRi.
 * Those set the input label, close the list and call ChangeXingZuo. Picking a month also shortens
 * an open day list and resets a day past the month's end to 1.
 */
using UnityEngine;

public class Birthday : MonoBehaviour {

	private GameObject dateNum;
	private Transform xingzuoLab;
	private Transform xingzuoDesc;
	/// <summary>
	/// Holds how many entries the day list had when last built. It stays 0 until ShowDateRi runs,
	/// so before then ChooseYue never rebuilds.
	/// </summary>
	private int lastShow = 0;

	/// <summary>
	/// y is the chosen month and r the chosen day; both start at 1.
	/// </summary>
	private int y = 1;
	private int r = 1;

	void Start () {
		dateNum = Resources.Load ("Prefab/UI/DateNum") as GameObject;
		Transform yue = transform.FindChild ("Main/Input/Input_yue");
		UIEventListener.Get (yue.gameObject).onClick = ShowDateYue;
		Transform ri = transform.FindChild ("Main/Input/Input_ri");
		xingzuoLab = transform.FindChild ("Main/Input/Input_xingzuo/Label");
		xingzuoDesc = transform.FindChild ("Main/xingzuo/xingzuo_Back/Label");
		UIEventListener.Get (ri.gameObject).onClick = ShowDateRi;
		// With y and r at 1, the labels start on the first branch, since day 1 is within cutoff
		// 19.
		ChangeXingZuo ();
	}

	void Update () {
	
	}

	private void ShowDateYue(GameObject obj) {
		Transform  date = transform.FindChild ("Main/Input/Date_yue");
		date.gameObject.SetActive (true);
		Transform grid = date.FindChild("Scroll View/Grid");
		// Destroy takes effect only at the end of the frame, so childCount stays the same and the
		// loop reaches every old entry.
		for (int i = 0; i < grid.transform.childCount; i++) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		for (int i = 1; i < 13; i++) {
			GameObject subObject = NGUITools.AddChild(grid.gameObject, dateNum);
			subObject.transform.FindChild("num").GetComponent<UILabel>().text=i+"";
			// Entries stack downward 80 units apart, so month 1 sits at -80 and month 12 at -960.
			subObject.transform.localPosition = new Vector3(0, -i * 80);
			UIEventListener.Get(subObject).onClick = ChooseYue;
		}
	}

	private void ShowDateRi(GameObject obj) {
		Transform date = transform.FindChild ("Main/Input/Date_ri");
		date.gameObject.SetActive (true);
		Transform grid = date.FindChild("Scroll View/Grid");
		for (int i = 0; i < grid.transform.childCount; i++) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		// Months 1, 3, 5, 7, 8, 10 and 12 get 31 days, and months 4, 6, 9 and 11 get 30. Any other
		// value gets 29, so month 2 lists 29 days.
		int max = 31;
		if (y == 1 || y == 3 || y == 5 || y == 7 || y == 8 || y == 10 || y == 12) {
			max = 31;
		} else if (y == 4 || y == 6 || y == 9 || y == 11) {
			max = 30;
		} else {
			max = 29;
		}
		for (int i = 1; i <= max; i++) {
			GameObject subObject = NGUITools.AddChild(grid.gameObject, dateNum);
			subObject.transform.FindChild("num").GetComponent<UILabel>().text=i+"";
			subObject.transform.localPosition = new Vector3(0, -i * 80);
			UIEventListener.Get(subObject).onClick = ChooseRi;
		}
		// ChooseYue compares against this count to tell whether the open list is too long.
		lastShow = max;
	}

	private void ChooseYue(GameObject obj) {
		string num = obj.GetComponentInChildren<UILabel> ().text;
		y = int.Parse (num);
		Transform input = transform.FindChild ("Main/Input/Input_yue");
		input.FindChild ("Label_yue").GetComponent<UILabel>().text = num;
		Transform date = transform.FindChild ("Main/Input/Date_yue");
		date.gameObject.SetActive (false);
		int max = 31;
		if (y == 1 || y == 3 || y == 5 || y == 7 || y == 8 || y == 10 || y == 12) {
			max = 31;
		} else if (y == 4 || y == 6 || y == 9 || y == 11) {
			max = 30;
		} else {
			max = 29;
		}
		Transform riType = transform.FindChild ("Main/Input/Date_ri");
		// The list is rebuilt only when the day list is open and the new month has fewer days than
		// it shows. For example, an open 31-day list becomes 30 entries after month 4. A longer
		// month keeps the shorter list until the list is reopened.
		if (riType != null && riType.gameObject.active && max < lastShow) {
			Transform grid = riType.FindChild("Scroll View/Grid");
			for (int i = 0; i < grid.transform.childCount; i++) {
				Destroy(grid.transform.GetChild(i).gameObject);
			}
			for (int i = 1; i <= max; i++) {
				GameObject subObject = NGUITools.AddChild(grid.gameObject, dateNum);
				subObject.transform.FindChild("num").GetComponent<UILabel>().text=i+"";
				subObject.transform.localPosition = new Vector3(0, -i * 80);
				UIEventListener.Get(subObject).onClick = ChooseRi;
			}
			lastShow = max;
			// A stored day past the new month's end drops to 1. For example, day 31 followed by
			// month 6 shows "1".
			if (r > max) {
				r = 1;
				Transform inputRi = transform.FindChild ("Main/Input/Input_ri");
				inputRi.FindChild ("Label_ri").GetComponent<UILabel>().text = r+"";
			}
			// ResetPosition scrolls the rebuilt list back to its start.
			riType.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		}
		// The same reset applies when the day list is closed, so after any month choice r fits
		// within that month.
		if (r > max) {
			r = 1;
			Transform inputRi = transform.FindChild ("Main/Input/Input_ri");
			inputRi.FindChild ("Label_ri").GetComponent<UILabel>().text = r+"";
		}
		ChangeXingZuo ();
	}

	private void ChooseRi(GameObject obj) {
		string num = obj.GetComponentInChildren<UILabel>().text;
		r = int.Parse (num);
		Transform input = transform.FindChild ("Main/Input/Input_ri");
		input.FindChild ("Label_ri").GetComponent<UILabel>().text = num;
		Transform date = transform.FindChild ("Main/Input/Date_ri");
		// The list closes on choice; the next click on the input reopens it and rebuilds it for
		// the current y.
		date.gameObject.SetActive (false);
		ChangeXingZuo ();
	}

	/// <summary>
	/// Each month is split at a cutoff day. Days up to the cutoff get the first text pair and later
	/// days get the next pair. Cutoffs for months 1 to 12 are 19, 18, 20, 20, 20, 21, 22, 22, 22,
	/// 23, 22 and 21. A y outside 1 to 12 leaves both labels unchanged. Example: y 3 and r 21 is
	/// past 20, so the second pair shows.
	/// </summary>
	private void ChangeXingZuo() {
		if (y == 1) {
			if (r <= 19) {
				xingzuoLab.GetComponent<UILabel>().text = "摩羯座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于12月22日至1月19日的摩羯座人踏实、谨慎、有抱负、有耐心，具有强烈的社会责任感，为一切不公正的事情都愤愤不平，有着一颗强大的正义心。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "水瓶座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于1月20日至2月18日的水瓶座人创新、多变、独立、善于思考，拥有着追求属于自己独一无二生活方式的生活态度，是新思想的开拓者。";
			}
		}
		// The early days of each month repeat the pair that ended the month before.
		if (y == 2) {
			if (r <= 18) {
				xingzuoLab.GetComponent<UILabel>().text = "水瓶座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于1月20日至2月18日的水瓶座人创新、多变、独立、善于思考，拥有着追求属于自己独一无二生活方式的生活态度，是新思想的开拓者。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "双鱼座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于2月19日至3月20日的双鱼座人天真、清纯、敏感、善解人意，能专注于一件事，也能专注于无所事事，却能将两种不同的精神世界相互杂糅。";
			}
		}
		if (y == 3) {
			if (r <= 20) {
				xingzuoLab.GetComponent<UILabel>().text = "双鱼座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于2月19日至3月20日的双鱼座人天真、清纯、敏感、善解人意，能专注于一件事，也能专注于无所事事，却能将两种不同的精神世界相互杂糅。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "白羊座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于3月21日至4月20日的白羊座人天生热情冲动、爱冒险、慷慨、天不怕地不怕，一旦下定决心，不到黄河心不死，排除万难也要达到目的。";
			}
		}
		if (y == 4) {
			if (r <= 20) {
				xingzuoLab.GetComponent<UILabel>().text = "白羊座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于3月21日至4月20日的白羊座人天生热情冲动、爱冒险、慷慨、天不怕地不怕，一旦下定决心，不到黄河心不死，排除万难也要达到目的。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "金牛座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于4月21日至5月20日的金牛座人保守、温顺可亲、、有情调、能吃苦耐劳，有着安稳的生活态度，不急躁冲动，但决定的事情，决不愿做出改变。";
			}
		}
		if (y == 5) {
			if (r <= 20) {
				xingzuoLab.GetComponent<UILabel>().text = "金牛座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于4月21日至5月20日的金牛座人保守、温顺可亲、、有情调、能吃苦耐劳，有着安稳的生活态度，不急躁冲动，但决定的事情，决不愿做出改变。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "双子座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于5月21日至6月21日的双子座人机智、有活力、阳光、沟通力强，虽然有些轻浮善变，但却多才多艺、生气蓬勃，深受异性垂青。";
			}
		}
		if (y == 6) {
			if (r <= 21) {
				xingzuoLab.GetComponent<UILabel>().text = "双子座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于5月21日至6月21日的双子座人机智、有活力、阳光、沟通力强，虽然有些轻浮善变，但却多才多艺、生气蓬勃，深受异性垂青。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "巨蟹座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于6月22日至越月22日的巨蟹座人宽容、礼貌、善于交际、富有幽默感，愿意用自己最坚实的力量保护自己最亲近的人，让他们感受到爱的温暖。";
			}
		}
		if (y == 7) {
			if (r <= 22) {
				xingzuoLab.GetComponent<UILabel>().text = "巨蟹座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于6月22日至越月22日的巨蟹座人宽容、礼貌、善于交际、富有幽默感，愿意用自己最坚实的力量保护自己最亲近的人，让他们感受到爱的温暖。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "狮子座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于生于7月23日至8月22日的狮子座人温和、冷静、乐观、大方、明理重义，拥有着火一样的热情，有着一颗永不输给任何生活体的无畏的心。";
			}
		}
		if (y == 8) {
			if (r <= 22) {
				xingzuoLab.GetComponent<UILabel>().text = "狮子座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于生于7月23日至8月22日的狮子座人温和、冷静、乐观、大方、明理重义，拥有着火一样的热情，有着一颗永不输给任何生活体的无畏的心。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "处女座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于8月23日至9月22日的处女座人勤奋、慎重、乐于助人、顾全大局，悲天悯人的胸怀和有所保留的态度增添了几许神秘的魅力。";
			}
		}
		if (y == 9) {
			if (r <= 22) {
				xingzuoLab.GetComponent<UILabel>().text = "处女座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于8月23日至9月22日的处女座人勤奋、慎重、乐于助人、顾全大局，悲天悯人的胸怀和有所保留的态度增添了几许神秘的魅力。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "天秤座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于9月23日至10月23日的天秤座人温柔、娴雅、随和、和蔼可亲，对于周围发生的一切都兴致勃勃，最善于发现与自己志同道合的人。";
			}
		}
		if (y == 10) {
			if (r <= 23) {
				xingzuoLab.GetComponent<UILabel>().text = "天秤座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于9月23日至10月23日的天秤座人温柔、娴雅、随和、和蔼可亲，对于周围发生的一切都兴致勃勃，最善于发现与自己志同道合的人。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "天蝎座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于10月24日至11月22日的天蝎座人果断、理性、忠诚、恩怨分明，对于朋友重质不重量，要求知心，；对于爱情宁缺毋滥，要求心心相印。";
			}
		}
		if (y == 11) {
			if (r <= 22) {
				xingzuoLab.GetComponent<UILabel>().text = "天蝎座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于10月24日至11月22日的天蝎座人果断、理性、忠诚、恩怨分明，对于朋友重质不重量，要求知心，；对于爱情宁缺毋滥，要求心心相印。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "射手座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于11月23日至12月21日的射手座人慷慨、幽默、坦率、颇富直觉，是特立独行者酷爱自由，拥有着天马行空的想象力，也富有极具哲学的理念。";
			}
		}
		// The late days of month 12 share the pair used for early January, which closes the cycle.
		if (y == 12) {
			if (r <= 21) {
				xingzuoLab.GetComponent<UILabel>().text = "射手座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于11月23日至12月21日的射手座人慷慨、幽默、坦率、颇富直觉，是特立独行者酷爱自由，拥有着天马行空的想象力，也富有极具哲学的理念。";
			} else {
				xingzuoLab.GetComponent<UILabel>().text = "摩羯座";
				xingzuoDesc.GetComponent<UILabel>().text = "　　生于12月22日至1月19日的摩羯座人踏实、谨慎、有抱负、有耐心，具有强烈的社会责任感，为一切不公正的事情都愤愤不平，有着一颗强大的正义心。";
			}
		}
	}
}
