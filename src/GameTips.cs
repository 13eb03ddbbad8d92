/*
 * Starts loading the Start scene asynchronously when this object starts.
 */
using UnityEngine;

public class GameTips : MonoBehaviour {

	
	void Start () {
		GoStart();
	}
	
	
	void Update () {
		
			
	}

	void GoStart (){
		Application.LoadLevelAsync("Start");	
	}
}
