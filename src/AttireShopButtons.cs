/*
 * Uses the same button row as its base class, but min, max, indexMin and indexMax come from the
 * inspector. A release only restyles the label. ChooseFirst and ChooseButton select a child
 * without a press.
 */
using UnityEngine;

public class AttireShopButtons : AttireButtons {
	public int min;
	public int max;
	public int indexMin;
	public int indexMax;
	
	void Start () {
		UIToggle[] toggles = GetComponentsInChildren<UIToggle> ();
		foreach(UIToggle toggle in toggles) {
			UIEventListener.Get(toggle.gameObject).onPress = SpritePress;
		}
	}
	
	private void SpritePress(GameObject obj, bool isPress){
		if (isPress) {
			AddCircle(obj, min, max, indexMin, indexMax);
		} else if (!isPress) {
			DecreaseCircle (obj);
		} 
	}
	
	public void ChooseFirst() {
		// Example: if child 0 is named "1", it equals min, so only sibling 1 is shifted.
		AddCircle (transform.GetChild (0).gameObject, 1, 7, 2, 0);
		DecreaseCircle (transform.GetChild (0).gameObject);
	}
	
	public void ChooseButton(int index) {
		AddCircle (transform.GetChild(index).gameObject, 2, 7, 1, 0);
		DecreaseCircle (transform.GetChild(index).gameObject);
	}
}
