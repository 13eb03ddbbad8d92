using UnityEngine;

public class Param : MonoBehaviour {
/// <summary>
/// Carries an arbitrary payload attached to an object.
/// </summary>
public object data { get; set;}
	// Use this for initialization
	void Start () {
	
	}
}
