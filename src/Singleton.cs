/*
 * Gives each component type T one lazily found instance: the search covers the loaded scene first,
 * and only if none is found is a hidden, scene-surviving GameObject made to hold T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    DontDestroyOnLoad(obj);
                    obj.hideFlags = HideFlags.HideInHierarchy;
                    instance = obj.AddComponent<T>();
                }
                    
            }
            return instance;
        }
    }
}
