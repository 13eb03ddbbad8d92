/*
 * Forwards two public callbacks to the assigned RotaryManager's ResetMiddle and StopRotary.
 */
using UnityEngine;

public class RotaryResponse : MonoBehaviour {

	public RotaryManager rotaryManager;

	// Use this for initialization
	void Start () {
	
	}

	public void RotaryAnimaResponse()
	{
		rotaryManager.ResetMiddle();
	}

	public void RotaryStopAnimaResponse()
	{
		rotaryManager.StopRotary();
	}

}
