using UnityEngine;

public class FarmManager : MonoBehaviour {
	/// <summary>
	/// Sprites assigned in the Unity inspector.
	/// </summary>
	public Sprite[] sprites;
	// Use this for initialization
	void Start () {
	
	}
}
