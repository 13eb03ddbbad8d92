/*
 * Drives channel login, payment, update and notice requests by calling a named method through
 * SceneSingleInstance.GetInstance().JO, while the methods that take a single string handle the
 * results reported back. StartPay stores the goods id in gid. A later success callback parses that
 * id, looks up its rule to work out how much Money to grant, grants it through SyncRewardInfo and
 * clears gid. Start registers the static instance and a 180-second timer, so GetInstance returns
 * null until the component has started. Quit-style callbacks first report an action to the server
 * when a player is known, and then close the app.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePay : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so it holds the GamePay that started most recently.
    /// </summary>
    private static GamePay _instance;

    /// <summary>
    /// Goods id of the pending purchase. StartPay sets it, and only a successful grant clears it.
    /// While it is empty, both success callbacks return at once, so a second success report for the
    /// same purchase grants nothing.
    /// </summary>
    private string gid = null;

    public static GamePay GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// 用户登录类型
    /// </summary>
    private int loginType = 1;//1:登录 2:切换账户 3:退出 4:初始化

    void Start()
    {
        // From here on GetInstance returns this component. The timer below first fires 180 seconds
        // after start and then every 180 seconds; it calls SyncInfo by its string name, so
        // renaming that method would stop the timer.
        _instance = this;

        //启动时钟
        InvokeRepeating("SyncInfo", 180f, 180f);
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="amount">金额</param>
    /// <param name="goodsId">商品ID</param>
    public void StartPay(string amount, string goodsId)
    {
        string main = "钻石";

        gid = goodsId;

        // The count argument is always "1", and the player code is read from UserData here, so
        // OwnerInfo.Player must exist before a purchase starts.
        SceneSingleInstance.GetInstance().JO.Call("startPayActivity", "GIRL", amount, "1", UserData.Instance().OwnerInfo.Player.PlayerCode, main, goodsId);
    }

    /// <summary>
    /// 登录回调
    /// </summary>
    public void loginedmessgae(string str)
    {
        print("loginedmessgae:" + str);

        string secondChanId = string.Empty;

        //各个渠道登录时需要向服务器后台传一个渠道的标识
        secondChanId = "mitemex";
             
        // The login result str is passed on unchanged, together with the fixed channel tag.
        Login2.GetInstance().Login360(str, secondChanId);
    }


    /// <summary>
    /// 开始360登录
    /// </summary>
    public void StartQihooLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startQihooLogin");
    }

    /// <summary>
    /// 360退出
    /// </summary>
    public void QihooQuit()
    {
        SceneSingleInstance.GetInstance().JO.Call("quitByQihoo");;
    }

    /// <summary>
    /// 360切换账号
    /// </summary>
    public void QihooSwitchAccount()
    {
        loginType = 2;

        SceneSingleInstance.GetInstance().JO.Call("qihooSwitchAccount");
    }

    void appquit(string str)
    {
        // The action-6 report is sent only when both OwnerInfo and its Player are set; the app
        // quits either way.
        if (UserData.Instance().OwnerInfo != null && UserData.Instance().OwnerInfo.Player != null)
        {
            //退出
            LoginService.CtosAction(6, UserData.Instance().OwnerInfo.Player.PlayerCode, "meixing", 1, "01-01", "FS001");
        }
        Application.Quit();
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    public void paycallback(string str)
    {
        if (string.IsNullOrEmpty(gid))
            return;
        try
        {
            int gcount = 1;
            int id = 0;
            // gid is either "id" or "id_count". Example: "3_2" with a rule whose MoneyCount is 60
            // and GiveCount 6 grants (60 + 6) * 2 = 132 Money; a plain "3" grants 66.
            if (gid.Contains("_"))
            {
                id = Convert.ToInt32(gid.Split('_')[0]);
                gcount = Convert.ToInt32(gid.Split('_')[1]);
            }
            else
            {
                id = Convert.ToInt32(gid);
            }
            int mcount = 0;

            RuleMoneyMitemex r = RuleData.GetInstance().GetMoneyMitemex(id);
            // When no rule matches, the method returns with gid still set and nothing granted.
            if (r == null)
                return;
            mcount = (r.MoneyCount + r.GiveCount);
            mcount = mcount * gcount;

            List<RewardInfo> rlist = new List<RewardInfo>();
            rlist.Add(new RewardInfo()
            {
                ItemCode = "Money",
                ItemCount = mcount,
                ItemType = 0
            });
            SyncRewardInfo.UpdateMoneyGold(rlist);

            // Cleared only after the grant, so a repeated success callback finds gid empty and
            // does nothing.
            gid = string.Empty;

            AlertHelper.ShowFloatAlert("购买成功");
        }
        catch (Exception ex)
        {
        }
    }

    public void paycallbackerror(string str)
    {
        //支付失败
        AlertHelper.ShowFloatAlert("购买失败，请稍候再试");
    }

    public void paycallbackcancel(string str)
    {
        //取消支付
        AlertHelper.ShowFloatAlert("已取消购买");
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    public void paymessgae(string str)
    {
        print("paymessgae:" + str);

        if (string.IsNullOrEmpty(gid))
            return;

        try
        {
            // Only a result that starts with "1_" grants Money, using the same steps as
            // paycallback. "2_" and "4_" show a failure notice and leave gid set, and any other
            // prefix does nothing.
            if (str.StartsWith("1_"))
            {
                int gcount = 1;
                int id = 0;
                if (gid.Contains("_"))
                {
                    id = Convert.ToInt32(gid.Split('_')[0]);
                    gcount = Convert.ToInt32(gid.Split('_')[1]);
                }
                else
                {
                    id = Convert.ToInt32(gid);
                }
                int mcount = 0;

                RuleMoneyMitemex r = RuleData.GetInstance().GetMoneyMitemex(id);
                if (r == null)
                    return;
                mcount = (r.MoneyCount + r.GiveCount);
                mcount = mcount * gcount;

                List<RewardInfo> rlist = new List<RewardInfo>();
                rlist.Add(new RewardInfo()
                {
                    ItemCode = "Money",
                    ItemCount = mcount,
                    ItemType = 0
                });
                SyncRewardInfo.UpdateMoneyGold(rlist);

                gid = string.Empty;

                AlertHelper.ShowFloatAlert("购买成功");
            }
            else if (str.StartsWith("2_"))
            {
                AlertHelper.ShowFloatAlert("购买失败");
            }
            else if (str.StartsWith("4_"))
            {
                AlertHelper.ShowFloatAlert("购买失败");
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 开始升级
    /// </summary>
    /// <param name="url">url</param>
    /// <param name="n">版本</param>
    public void StartUpdate(string url, string n)
    {
        // Both the url and the version string are passed through unchanged.
        SceneSingleInstance.GetInstance().JO.Call("startUpdate", url, n);
    }

    /// <summary>
    /// 开始公告
    /// </summary>
    public void StartAnnouncement()
    {
        print("请求公告");

        SceneSingleInstance.GetInstance().JO.Call("StartAnnouncement");
    }

    /// <summary>
    /// 百度登录
    /// </summary>
    public void StartBaiduLogin()
    {
        loginType = 1;

        print("百度登录");

        SceneSingleInstance.GetInstance().JO.Call("StartBaiduLogin");
    }

    /// <summary>
    /// 百度切换账户
    /// </summary>
    public void BaiduSwitchAccount()
    {
        loginType = 2;

        SceneSingleInstance.GetInstance().JO.Call("BaiduSwitchAccount");
    }

    public void BaiduQuit()
    {
        SceneSingleInstance.GetInstance().JO.Call("LoginOutBaidu");
    }

    public void BaiduQuitBack(string s)
    {
        print("BaiduQuitBack");

        if (UserData.Instance().OwnerInfo != null && UserData.Instance().OwnerInfo.Player != null)
        {
            //退出
            LoginService.CtosAction(6, UserData.Instance().OwnerInfo.Player.PlayerCode, "meixing", 1, "01-01", "FS001");
        }
        // Same exit order as appquit and loginout: report action 6 if a player is known, then
        // quit.
        Application.Quit();
    }

    /// <summary>
    ///  91登录
    /// </summary>
    public void Start91wanLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("start91wanLogin");
    }

    public void Start91wanCenter()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("start91wanCenter");
    }

    /// <summary>
    ///  91切换账户
    /// </summary>
    public void Switch91wanAccount()
    {
        loginType = 2;

        SceneSingleInstance.GetInstance().JO.Call("m91wanSwitchAccount");
    }

    /// <summary>
    ///  91退出
    /// </summary>
    public void MeituQuit()
    {
        SceneSingleInstance.GetInstance().JO.Call("start91wanLoginOut");
    }

    public void loginout(string s)
    {
        if (UserData.Instance().OwnerInfo != null && UserData.Instance().OwnerInfo.Player != null)
        {
            //退出
            LoginService.CtosAction(6, UserData.Instance().OwnerInfo.Player.PlayerCode, "meixing", 1, "01-01", "FS001");
        }
        Application.Quit();
    }

    public void relogin(string s)
    {
        // Re-login goes through Login, which is a different class from the Login2 used by
        // loginedmessgae.
        Login.GetInstance().ReLogin();
    }

    /// <summary>
    /// 4399渠道登录
    /// </summary>
    public void Start4399Login()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("start4399Login");
    }

    /// <summary>
    /// 4399渠道切换账户 :点击切换，返回登录页面
    /// </summary>
    public void Switch4399Account()
    {
        loginType = 2;

        SceneSingleInstance.GetInstance().JO.Call("m4399SwitchAccount");
    }


    public void m4399logout(string str)
    {
        // Like ledangZhuxiao and yeshenLogout, this logout callback returns to the Start scene
        // instead of quitting the app.
        SceneSingleInstance.GetInstance().ChangeScene("Start");
    }

    /// <summary>
    /// 第一步  乐当SDK 初始化
    /// </summary>
    public void StartLedangInit()
    {
        loginType = 1;

        // This only asks for init. Login starts when dangleInitComplete reports back, which keeps
        // login after a finished init.
        SceneSingleInstance.GetInstance().JO.Call("InitDownjoy");
    }

    /// <summary>
    /// 第二步   乐当登陆
    /// </summary>
    public void StartLedangLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startLeDangLogin");
    }

    /// <summary>
    ///  乐当初始化完成
    /// </summary>
    public void dangleInitComplete(string str)
    {
        // The init-complete callbacks for this and the other channels that have an init step each
        // chain straight into their own login method.
        StartLedangLogin();
    }

    /// <summary>
    /// 乐当渠道切换账户 :点击切换，直接退出游戏
    /// </summary>
    public void ledangLogout()
    {
            // Unlike the other switch-account methods, this one neither sets loginType nor starts
            // a login; it only asks to show the exit dialog.
            SceneSingleInstance.GetInstance().JO.Call("doExitGameDialog");
    }




    public void ledangZhuxiao(string str)
    {
        SceneSingleInstance.GetInstance().ChangeScene("Start");
    }




    /// <summary>
    /// 淘宝平台sdk初始化
    /// </summary>
    public void StartTbInit()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("tbInit");
    }

    /// <summary>
    /// 淘宝登录
    /// </summary>
    public void StartTbLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startTBLogin");
    }

    public void StartTbSwitchAccount()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startSwitchAccount");
    }

    public void tbInitComplete(string str)
    {
        StartTbLogin();
    }




    /// <summary>
    /// 小米平台sdk登录
    /// </summary>
    public void startXiaoMiLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startXiaoMiLogin");
    }

    /// <summary>
    /// 小米平台sdk登出
    /// </summary>
    public void xiaomiLogout()
    {
        SceneSingleInstance.GetInstance().JO.Call("xiaomiLogout");
    }





    /// <summary>
    /// 机锋渠道sdk初始化
    /// </summary>
    public void startGfanInit()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("gfanInit");
    }

    /// <summary>
    /// 机锋渠道sdk登录
    /// </summary>
    public void startGfanLogin()
    {
        loginType = 1;
        SceneSingleInstance.GetInstance().JO.Call("startgfanLogin");
    }

    public void gfanInitComplete(string str)
    {
        startGfanLogin();
    }


    /// <summary>
    /// 默认渠道sdk初始化
    /// </summary>
    public void startQxzInit()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("qxzInit");
    }

    /// <summary>
    /// 默认渠道sdk登录
    /// </summary>
    public void startQxzLogin()
    {
        loginType = 1;
        SceneSingleInstance.GetInstance().JO.Call("startQxzLogin");
    }

    public void qxzInitComplete(string str)
    {
        startQxzLogin();
    }






    /// <summary>
    /// 叶果渠道登录
    /// </summary>
    public void StartYeShenLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startYeshenLogin");
    }

    /// <summary>
    /// 叶果渠道登出 :点击登出然后关掉
    /// </summary>
    public void StartYeShenSwitchAccount()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("yeshenLogout");
    }

    public void yeshenLogout(string str)
    {
        SceneSingleInstance.GetInstance().ChangeScene("Start");
    }






    /// <summary>
    /// 果盘渠道初始化并登录
    /// </summary>
    public void StartGuopanLogin()
    {
        loginType = 1;

        // A single call here covers both init and login for this channel, so it has no separate
        // init-complete callback in this class.
        SceneSingleInstance.GetInstance().JO.Call("startGuoPanInit");
    }

    /// <summary>
    /// 果盘登出
    /// </summary>
    public void guopanLogout()
    {
        SceneSingleInstance.GetInstance().JO.Call("loginOut");
    }


    /// <summary>
    /// 红能渠道登录
    /// </summary>
    public void StartHnLogin()
    {
        loginType = 1;

        // StartHnLogin and StartYxfLogin make the identical call and differ only in their method
        // names.
        SceneSingleInstance.GetInstance().JO.Call("startLogin");
    }


    public void StartYxfLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startLogin");
    }

    public void StartMiteMexLogin()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("startLoginActivity");
    }

    public void StartMiteMexSwitchAccount()
    {
        loginType = 1;

        SceneSingleInstance.GetInstance().JO.Call("msLogOut");
    }

    private void SyncInfo()
    {
        if (UserData.Instance().OwnerInfo != null)
        {
            // Runs every 180 seconds from the timer set in Start; the action-7 report is sent only
            // while OwnerInfo is set.
            LoginService.CtosAction(7, UserData.Instance().OwnerInfo.Player.PlayerCode, "meixing", 1, "01-01", "FS001");
        }
    }


    public void cancelloginout(string str)
    {
        // Both cancel callbacks only set onKeyBack to true on SoundManager and do nothing else.
        SoundManager.GetInstance().onKeyBack = true;

    }

    public void cancelappquit(string str)
    {
        SoundManager.GetInstance().onKeyBack = true;

    }
}
