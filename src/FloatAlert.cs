using UnityEngine;

public class FloatAlert : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // The notice removes itself two seconds after it appears.
        Invoke("Close", 2f);	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Close()
    {
        // Found by name, so the prefab instance must be called "FloatAlertView"; if several have
        // that name, Find picks one of them.
        GameObject floatView = GameObject.Find("FloatAlertView");
        if (floatView != null)
        {
            Destroy(floatView);
        }
    }
}
