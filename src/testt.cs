/*
 * Logs a value from the first rule-build entry at start; ssss, if run as a coroutine, logs once
 * per frame forever.
 */
using UnityEngine;
using System.Collections;

public class testt : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        print(RuleBuildInfo.GetInstance().ruleBuildDataBase[0].assistBoxNumberX);
    }

    IEnumerator ssss()
    {
        while (true)
        {
            print("123");
            yield return null;
        }
    }

    
}
