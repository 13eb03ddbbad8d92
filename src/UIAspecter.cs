/*
 * Logs the screen width, then the height, once when the component starts.
 */
using UnityEngine;

public class UIAspecter : MonoBehaviour
{
    void Start()
    {
        Debug.Log(Screen.width);
        Debug.Log(Screen.height);
    }

    void Update()
    {

    }
}
