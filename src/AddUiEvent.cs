/*
 * Finds the object at "/UI Root/Sprite" on Start and attaches a click handler that prints a line.
 */
using UnityEngine;

public class AddUiEvent : MonoBehaviour
{

    static UIEventListener.VoidDelegate jg;
    void Start()
    {
        var sp = GameObject.Find("/UI Root/Sprite");
        UIEventListener.Get(sp).onClick = delegate(GameObject player)
        {
            print("---------ok");
        };
    }
}
