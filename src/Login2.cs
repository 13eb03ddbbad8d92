/*
 * Second login handler that accepts a sign string already shaped like a login reply. It takes the
 * player code from the third comma-separated field, stores it in PlayerPrefs, calls
 * LoginService.CtosAction and swaps the login panels. Its WaitForLogin parses a server reply the
 * same way Login's does.
 */
using System;
using System.Collections;
using UnityEngine;

public class Login2 : MonoBehaviour
{
	public UI2DSprite back_1;
	public UI2DSprite back_2;
	public UILabel tips;
	private UIInput codeInput;
	private UIInput pwdInput;
	/// <summary>
	/// Set in Start, so GetInstance returns null until then.
	/// </summary>
	private static Login2 _instance;

	public static Login2 GetInstance()
	{
		return Login2._instance;
	}

	private void Start()
	{
		Login2._instance = this;
	}

	private IEnumerator WaitForLogin(WWW w)
	{
		while (!w.isDone)
		{
			yield return w;
			if (w.error != null)
			{
				Debug.Log("错误:" + w.error);
			}
			else
			{
				string result = w.text;
				if (result == "0")
				{
					AlertHelper.ShowFloatAlert("用户名或密码不正确");
				}
				else
				{
					string[] array = result.Split(new char[]
					{
						','
					});
                    string userCode = string.Empty;
                    if (array.Length > 2)
                    {
                        userCode = array[2];
                    }
                    PlayerPrefs.SetString("PlayerCode", userCode);
                    AsyncImageDownload.CreateSingleton();
                    LoginService.CtosAction(2, userCode, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
					if (!"mitemex".Contains("mitemex"))
					{
						GameObject.Find("UI Root").transform.GetChild(3).gameObject.SetActive(true);
						this.codeInput.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
					}
					else
					{
						Transform transform = GameObject.Find("UI Root").transform.FindChild("LoginSlider");
						if (transform != null)
						{
							transform.gameObject.SetActive(true);
						}
						// Unlike Login's handler, this one also hides child 4 of UI Root after
						// showing the slider.
						GameObject.Find("UI Root").transform.GetChild(4).gameObject.SetActive(false);
					}
				}
			}
		}
		yield break;
	}

	public void Login360(string sign, string come)
	{
		// The literals match, so this branch always runs and the sign is parsed locally. "x,y,P7"
		// gives player code "P7", and fewer than three fields give an empty code.
		if ("mitemex".Contains("mitemex"))
		{
			string[] array = sign.Split(new char[]
			{
				','
			});
			string userCode = string.Empty;
			if (array.Length > 2)
			{
				userCode = array[2];
			}
			PlayerPrefs.SetString("PlayerCode", userCode);
			AsyncImageDownload.CreateSingleton();
			LoginService.CtosAction(2, userCode, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
			// Shows LoginSlider if present and hides UI Root's child 4, which depends on the child
			// order in the scene.
			Transform transform = GameObject.Find("UI Root").transform.FindChild("LoginSlider");
			if (transform != null)
			{
				transform.gameObject.SetActive(true);
			}
			GameObject.Find("UI Root").transform.GetChild(4).gameObject.SetActive(false);
			return;
		}
		string loginUrl = string.Empty;
		MonoBehaviour.print("loginUrl:" + loginUrl);
        WWW w = new WWW(loginUrl);
		base.StartCoroutine(this.WaitForLogin(w));
	}
}
