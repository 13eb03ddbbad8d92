/*
 * Loads a scene in the background with activation held back, and feeds load progress to a slider.
 * The scene is switched in once the slider is full, login is set and one more second has passed.
 * ChangeMainScene loads levelName; ChangeRegisterScene loads registerName after storing the player
 * code.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoading : MonoBehaviour {

	public StartSlider sliderValue;
	public string levelName = "World";
	public string registerName = "CreatePlayer";
	public Login login;

	AsyncOperation asyncOperation;

	void Start () {
		
	}

	public void ChangeMainScene(){
		StartCoroutine(LoadScene());
	}

	IEnumerator LoadScene(){
		sliderValue.gameObject.SetActive(true);
		asyncOperation = Application.LoadLevelAsync(levelName);
		// With activation held back, progress stops at 0.9, so the loop waits for 0.9 rather than
		// 1.
		asyncOperation.allowSceneActivation = false;

		while (asyncOperation.progress < 0.9f){
			sliderValue.Process = asyncOperation.progress;
			yield return 0;
		}
		sliderValue.Process = 1.0f;
		yield return new WaitForEndOfFrame ();
		
		// This loop keeps waiting while the slider value is at or below 0.999 and also while login
		// is unassigned.
		while (sliderValue.slider.value <= 0.999f || login == null) {
			yield return new WaitForEndOfFrame();
		}
		sliderValue.slider.value = 1.0f;
		yield return new WaitForSeconds (1);
		
		asyncOperation.allowSceneActivation = true;
	}
	
	public void ChangeRegisterScene(string playerCode){
		StartCoroutine(LoadRegisterScene(playerCode));
	}

	IEnumerator LoadRegisterScene(string playerCode){
		// The code is saved under the key "pc" before the load starts.
		PlayerPrefs.SetString("pc", playerCode);
		sliderValue.gameObject.SetActive(true);
		asyncOperation = Application.LoadLevelAsync(registerName);
		asyncOperation.allowSceneActivation = false;

		while (asyncOperation.progress < 0.9f){
			sliderValue.Process = asyncOperation.progress;
			yield return 0;
		}
		sliderValue.Process = 1.0f;
		yield return new WaitForEndOfFrame ();

		while (sliderValue.slider.value <= 0.999f || login == null) {
			yield return new WaitForEndOfFrame();
		}
		sliderValue.slider.value = 1.0f;
		yield return new WaitForSeconds (1);

		asyncOperation.allowSceneActivation = true;
	}

}
