/*
 * Drives the login screen: on start it sends a version check, then hands login to GamePay. It also
 * offers account login, registration, a server lookup and a sign-based login. Account login and
 * registration post an MD5-hashed password and a signature, and their coroutines parse the reply
 * and pass the resulting player code to LoginService.CtosAction. Login and Register store the name
 * input in the shared codeInput field, and the register reply handler reads it later. Panels are
 * switched by child index under "UI Root", so those indices depend on the scene's child order.
 */
using Assets.Script.Model;
using System;
using System.Collections;
using UnityEngine;

public class Login : MonoBehaviour
{
	public UILabel tips;
	private UIInput codeInput;
	private UIInput pwdInput;
    /// <summary>
    /// Set in Start, so GetInstance returns null until this component has started.
    /// </summary>
    private static Login _instance;

    public static Login GetInstance()
	{
		return Login._instance;
	}

    private void Start()
	{
		Login._instance = this;
		Application.targetFrameRate = 60;
        SceneSingleInstance.GetInstance().LoadDresses();
        // The HTTP singleton is created before the version request below, and CheckVersion runs
        // later as that request's callback.
        HttpHelper.CreateSingleton();
        VersionService.CtosAction("mitemex", new HttpHelper.ProcessDelegate2(this.CheckVersion));
        GameObject.Find("UI Root/Version/Ver").GetComponent<UILabel>().text = "VER " + Application.version;
		new GameObject("SceneAdapter", new Type[]
		{
			typeof(SceneAdapter)
		});
        tips.text = "小贴士:" + RuleData.GetInstance().GetTips().Content;
    }

    private void Go()
	{
		// The string form of StartCoroutine passes 0 as the target alpha, so the background fades
		// out while login starts.
		base.StartCoroutine("ChangingReduce", 0);
        this.isLogin();
    }

	private void CheckVersion(object data)
    {
		PlatformInfo platformInfo = data as PlatformInfo;
		UserData.Instance().PlatformInfo = platformInfo;
		// Only IsUpdate 1 with a VersionCode different from Application.version asks about an
		// update; every other case goes straight to isLogin, and music starts on both paths.
		if (platformInfo.IsUpdate == 1)
		{
			if (platformInfo.VersionCode != Application.version)
			{
				AlertHelper.ShowAlert("有新的版本，是否更新?", new AlertHelper.ProcessDelegate(this.UpdateApk), new AlertHelper.ProcessDelegate(this.UnUpdateApk));
			}
			else
			{
				this.isLogin();
			}
		}
		else
		{
			this.isLogin();
		}
		SoundManager.GetInstance().SetMusic(SoundManager.GetInstance().startMuisc, true);
    }

    private void UpdateApk()
	{
        // Opens the download link only; unlike UnUpdateApk, this path does not go on to login.
        Application.OpenURL("https://static.example/magic/apk/mitemex/magic.apk");
    }

    private void UnUpdateApk()
	{
		this.isLogin();
	}

	private IEnumerator ChangingReduce(int sum)
	{
		UI2DSprite back_1 = GameObject.Find("Login_Background").GetComponent<UI2DSprite>();
		Color backColor = back_1.color;
		// Lowers alpha by 0.05 per frame until it is at or below sum; from alpha 1 to sum 0 this
		// takes about 20 frames. ChangingAdd is the same loop run upward.
		while (backColor.a > (float)sum)
		{
			backColor.a -= 0.05f;
			back_1.color = backColor;
			yield return 0;
		}
		yield break;
	}

	private IEnumerator ChangingAdd(int sum)
	{
		UI2DSprite back_1 = GameObject.Find("Login_Background").GetComponent<UI2DSprite>();
		Color backColor = back_1.color;
		while (backColor.a < (float)sum)
		{
			backColor.a += 0.05f;
			back_1.color = backColor;
			yield return 0;
		}
		yield break;
	}

	public void isLogin()
	{ 
        // The two literals are identical, so this check always holds and login is handed to
        // GamePay's StartMiteMexLogin.
        if ("mitemex".Contains("mitemex"))
        {
            GamePay.GetInstance().StartMiteMexLogin();
        }
        else
        {
            string playerCode = PlayerPrefs.GetString("PlayerCode", string.Empty);
            if (string.IsNullOrEmpty(playerCode))
            {
                GameObject.Find("UI Root").transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("UI Root").transform.GetChild(3).gameObject.SetActive(true);
                AsyncImageDownload.CreateSingleton();
                LoginService.CtosAction(2, playerCode, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
            }
        }
    }

    public void ReLogin()
	{
		// Child index 4 of UI Root is the panel shown here; reordering that hierarchy changes
		// which panel appears.
		GameObject.Find("UI Root").transform.GetChild(4).gameObject.SetActive(true);
	}

	public void InputChange(UILabel label, UILabel tip)
	{
		// Shows the placeholder tip only while the label text is empty.
		if (string.IsNullOrEmpty(label.text))
		{
			tip.enabled = true;
		}
		else
		{
			tip.enabled = false;
		}
	}

	public void PlayerLogin(UIInput input)
	{
		// An empty value does nothing; otherwise the typed value is sent as the player code and
		// the enclosing panel is hidden.
		if (!string.IsNullOrEmpty(input.value))
		{
			AsyncImageDownload.CreateSingleton();
			LoginService.CtosAction(2, input.value, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
			input.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
		}
		else
		{
		}
	}

	public void PlayerLoginNew(UIInput userCode, UIInput pwd)
	{
		this.codeInput = userCode;
		this.pwdInput = pwd;
		string userName = userCode.value;
		string password = pwd.value;
		// A missing name or password returns with no message shown.
		if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
		{
			return;
		}
		// The password is sent only as its lowercase MD5 hex. The sign is the MD5 of the name,
		// that hash and a fixed key, in that order, so changing the order or the hash casing
		// changes the sign.
		string pwdMd5 = CommandFunc.GetMD5(password).ToLower();
		string sign = CommandFunc.GetMD5(userName + pwdMd5 + "YOUR_LOGIN_SIGN_KEY");
		WWWForm form = new WWWForm();
		form.AddField("username", userName);
		form.AddField("pwd", pwdMd5);
		form.AddField("sign", sign);
		form.AddField("opendev", string.Empty);
		WWW w = new WWW("https://login.example/login.aspx", form);
		base.StartCoroutine(this.WaitForLogin(w));
	}

	public void Register(UIInput userCode, UIInput pwd, UIInput pwd2)
	{
		this.codeInput = userCode;
		string userName = userCode.value;
		string password = pwd.value;
		string password2 = pwd2.value;
		// Checks run in this order: any empty field returns with no message, then mismatched
		// passwords and then a length under 6 each show a floating alert. "12345" entered twice
		// fails only the length check.
		if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(password2))
		{
			return;
		}
		if (password != password2)
		{
			AlertHelper.ShowFloatAlert("两次密码不一致");
			return;
		}
		if (password.Length < 6)
		{
			AlertHelper.ShowFloatAlert("密码长度6个字符以上");
			return;
		}
		string pwdMd5 = CommandFunc.GetMD5(password).ToLower();
		string sign = CommandFunc.GetMD5(userName + pwdMd5 + "YOUR_LOGIN_SIGN_KEY");
		WWWForm form = new WWWForm();
		form.AddField("username", userName);
		form.AddField("pwd", pwdMd5);
		form.AddField("sign", sign);
		// Uses the same hashing as PlayerLoginNew, but the form has no opendev field.
		WWW w = new WWW("https://login.example/register.aspx", form);
		base.StartCoroutine(this.WaitRegister(w));
	}

	public void Banshu()
	{
		WWW w = new WWW("http://login.example/version.aspx?gamecode=girl");
		base.StartCoroutine(this.WaitForBanshu(w));
	}

	private IEnumerator WaitForLogin(WWW w)
	{
		// Yields once on the request and handles the reply after it completes, which ends the
		// loop.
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
				// A reply of "0" means rejected credentials. Any other reply is split on commas
				// and its third field is the player code, so "a,b,P7" gives "P7"; fewer than three
				// fields store and send an empty code.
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
                    // The code is saved in PlayerPrefs under PlayerCode before the login request
                    // is sent.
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
						// Shows the LoginSlider child if it exists; a missing child is skipped
						// without error.
						Transform transform = GameObject.Find("UI Root").transform.FindChild("LoginSlider");
						if (transform != null)
						{
							transform.gameObject.SetActive(true);
						}
					}
				}
			}
		}
		yield break;
	}

	private IEnumerator WaitRegister(WWW w)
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
				MonoBehaviour.print(w.text);
				// Reply "1" is success, "-1" is an existing account, and anything else gets a
				// generic failure alert.
				if (w.text == "1")
				{
                    // The code is read from codeInput when the reply arrives, not when Register
                    // was called.
                    PlayerPrefs.SetString("PlayerCode", this.codeInput.value);
                    GameObject.Find("UI Root").transform.GetChild(3).gameObject.SetActive(true);
					AsyncImageDownload.CreateSingleton();
                    LoginService.CtosAction(2, this.codeInput.value, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
					this.codeInput.GetComponentInParent<UIPanel>().gameObject.SetActive(false);
					// Plays the Move trigger on the Player object's animator if one is found.
					Animator animator = GameObject.Find("Player").GetComponentInChildren<Animator>();
					if (animator != null)
					{
						animator.SetTrigger("Move");
					}
				}
				else if (w.text == "-1")
				{
					AlertHelper.ShowFloatAlert("账号已存在");
				}
                else
                {
                    AlertHelper.ShowFloatAlert("注册失败");
                }
			}
		}
		yield break;
	}

	private IEnumerator WaitForBanshu(WWW w)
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
				ServerModel serverModel = JsonHelper.DeserializeJsonSingle<ServerModel>(w.text);
				if (serverModel.BanshuServer != null)
				{
					GlobalVariable.ApiUrl = string.Concat(new object[]
					{
						"http://",
						serverModel.BanshuServer.ServerAddr,
						":",
						serverModel.BanshuServer.ServerPort,
						"/api/"
					});
					this.isLogin();
					SoundManager.GetInstance().SetMusic(SoundManager.GetInstance().startMuisc, true);
				}
			}
		}
		yield break;
	}

	public void Login360(string sign)
	{
		WWWForm form = new WWWForm();
		// Sends empty credentials with the given sign and a fixed opendev tag; the reply goes
		// through the same WaitForLogin parsing.
		form.AddField("username", string.Empty);
		form.AddField("pwd", string.Empty);
		form.AddField("sign", sign);
		form.AddField("opendev", "qihoo");
		WWW w = new WWW("https://login.example/login.aspx", form);
        base.StartCoroutine(this.WaitForLogin(w));
	}
}
