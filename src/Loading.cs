/*
 * Loading overlay whose first instance in a run only sets SceneSingleInstance.loadCloud and
 * destroys itself; later instances stay, start an async load of SceneName and are destroyed by
 * LoadedScene.
 */
using System;
using UnityEngine;

public class Loading : MonoBehaviour
{
	private Animator _animator;

	public void Start()
	{
		this._animator = base.GetComponent<Animator>();
		if (!SceneSingleInstance.GetInstance().loadCloud)
		{
			SceneSingleInstance.GetInstance().loadCloud = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void LoadScene()
	{
		Application.LoadLevelAsync(SceneSingleInstance.GetInstance().SceneName);
	}

	public void LoadedScene()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
