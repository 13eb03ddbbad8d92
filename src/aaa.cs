using UnityEngine;


public class aaa : ber
{
	// Use this for initialization
	void Start () {
	}
}
