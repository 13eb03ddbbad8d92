/*
 * Keeps this object alive across scene loads; after scene 2 loads, if a shared flag is set, it
 * either adds a photo prefab to the UI or fires a nested button's click handlers, then clears the
 * flag.
 */
using UnityEngine;

public class SceneAdapter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Without this, the object would be destroyed on the next load and OnLevelWasLoaded would
		// never run for it.
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int level){
		if(SceneSingleInstance.GetInstance().sceneAdapter){
			if(level == 2 && SceneSingleInstance.GetInstance().sceneModel == 1){
                Transform dad = GameObject.Find("UI Root").transform;

                NGUITools.AddChild(dad.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject + "PhotoShot/PhotoShot"));

                dad.GetChild(0).gameObject.SetActive(false);
			}
			else if(level == 2 && SceneSingleInstance.GetInstance().sceneModel == 2)
			{
				EventDelegate.Execute(GameObject.Find("UI Root").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UIButton>().onClick);	
			}
			// Resetting here makes each request apply to one load only.
			SceneSingleInstance.GetInstance().SetSceneModel(false,0);
		}
	}
}
