/*
 * Marks the room as touched and hides the parent object.
 */
using UnityEngine;

public class FingerAnima : MonoBehaviour {
	
	void Start () {
	
	}
	
	public void TouchEnd(){
		SceneSingleInstance.GetInstance().touchRoom=true;
		this.transform.parent.gameObject.SetActive(false);
		
	}
}
