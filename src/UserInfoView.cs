/*
 * Shows the owner's profile and an edit panel for nickname, motto and birthday. UserInfoView fills
 * its labels from the owner Player in UserData. Clicking its birthday or motto label adds the
 * EditInformation prefab under "UI Root", named "UserInfoEditView". EditInfoView reads the same
 * Player and lets the user pick a month and a day from generated lists. It checks byte counts and
 * sends a UserInfo request. Its callback writes the new values into the Player, asks the open
 * UserInfoView to reload, then destroys the panel by that name. Birthday always travels as
 * "month_day", such as "3_15".
 */
using System;
using UnityEngine;
using System.Text;

public class EditInfoView : MonoBehaviour
{
    /// <summary>
    /// Template for each month and day entry that ShowDateYue and ShowDateRi add to the picker
    /// grids.
    /// </summary>
    private GameObject dateNum;
    private UIInput nickInput;
    private UIInput mottoInput;

    void Start()
    {
        dateNum = Resources.Load("Prefab/UI/DateNum") as GameObject;
        Transform cancelBtn = this.transform.Find("BackGround/DownSide/cancelBtn");
        Transform okBtn = this.transform.Find("BackGround/DownSide/okBtn");
        Transform dateArrawRight = this.transform.Find("BackGround/DownSide/month/Sprite");
        Transform dateArrawRightRi = this.transform.Find("BackGround/DownSide/day/Sprite");
        // Cancel closes the panel at once. Ok only closes it through SaveBack, after Save has
        // passed its checks and sent the request.
        UIEventListener.Get(cancelBtn.gameObject).onClick = this.CloseView;
        UIEventListener.Get(okBtn.gameObject).onClick = this.Save;
        UIEventListener.Get(dateArrawRight.gameObject).onClick = this.ShowDateYue;
        UIEventListener.Get(dateArrawRightRi.gameObject).onClick = this.ShowDateRi;

        Init();
    }

    private void Init()
    {
        // With no owner loaded, nothing is filled and the counter hooks are not added; y and r
        // keep their default of 1.
        if (UserData.Instance().OwnerInfo == null)
            return;

        Player player = UserData.Instance().OwnerInfo.Player;
        this.transform.Find("BackGround/UpSide/NickName/nickName").GetComponent<UILabel>().text = player.NickName;
        // Both the label and the UIInput value are set, so the text shown and the value Save reads
        // start out the same.
        this.transform.Find("BackGround/UpSide/NickName").GetComponent<UIInput>().value = player.NickName;

        UITexture texture = this.transform.FindChild("BackGround/UpSide/PhotoBack/img").GetComponentInChildren<UITexture>();
        // An empty SmallFace falls back to the role's icon; either image is requested at 238 by
        // 232.
        if (String.IsNullOrEmpty(player.SmallFace))
        {
            AsyncImageDownload.Instance.SetDownloadImageWH(ImageRes.GetRoleIcon(player.PlayerRole), texture,238,232);
        }
        else
        {
            AsyncImageDownload.Instance.SetDownloadImageWH(player.SmallFace, texture, 238, 232);
        }

        if (!String.IsNullOrEmpty(player.Motto))
        {
            this.transform.Find("BackGround/DownSide/motto/Label").GetComponent<UILabel>().text = player.Motto;
            this.transform.Find("BackGround/DownSide/motto").GetComponent<UIInput>().value = player.Motto;
        }


        if (!String.IsNullOrEmpty(player.Birthday))
        {
            // "3_15" gives month y 3 and day r 15. These fill both labels, and Save sends them
            // back unchanged if neither picker is used.
            y = int.Parse(player.Birthday.Split('_')[0]);
            r = int.Parse(player.Birthday.Split('_')[1]);
            this.transform.Find("BackGround/DownSide/month/Label_yue").GetComponent<UILabel>().text = y + "";
            this.transform.Find("BackGround/DownSide/day/Label_ri").GetComponent<UILabel>().text = r + "";
        }

        //两个输入框检测字数   昵称4-20,motto60
        EventDelegate dele = new EventDelegate(this, "ChangeNickNum");
        nickInput = this.transform.Find("BackGround/UpSide/NickName").GetComponent<UIInput>();
        nickInput.onChange.Add(dele);
        ChangeNickNum();

        EventDelegate dele1 = new EventDelegate(this, "ChangeMottoNum");
        mottoInput = this.transform.Find("BackGround/DownSide/motto").GetComponent<UIInput>();
        mottoInput.onChange.Add(dele1);
        // Same hook for the motto; its handler only keeps a trimmed copy and updates no label.
        ChangeMottoNum();
    }

    private void CloseView(GameObject obj)
    {
        // Finds the panel by the name UserInfoView.EditView gives it, not through this.gameObject.
        GameObject myMenu = GameObject.Find("UserInfoEditView");
        if (myMenu != null)
        {
            UnityEngine.Object.Destroy(myMenu);
        }

    }
    private void Save(GameObject obj)
    {
        // Rereads both inputs and replaces the copies trimmed by ChangeNickNum and ChangeMottoNum,
        // so the checks below see the full text.
        nickName = this.transform.Find("BackGround/UpSide/NickName").GetComponent<UIInput>().value;
        motto = this.transform.Find("BackGround/DownSide/motto").GetComponent<UIInput>().value;

        // The placeholder text counts as an empty motto.
        if (motto == "请输入个人签名")
        {
            motto = String.Empty;
        }
        // Limits are byte counts in Encoding.Default, like the counters: the nickname must be 4 to
        // 20 bytes and the motto at most 60.
        if (Encoding.Default.GetByteCount(nickName) > 20 || Encoding.Default.GetByteCount(nickName) < 4)
        {
            AlertHelper.ShowFloatAlert("昵称请在4-20个字符以内!");
            return;
        }
        if (Encoding.Default.GetByteCount(motto) > 60)
        {
            AlertHelper.ShowFloatAlert("签名请在60个字符以内!");
            return;
        }

        // Rebuilt from the picker state, so it is "1_1" when there is no stored birthday and no
        // pick was made.
        birthday = y + "_" + r;

        // Sends a fixed roleId of 1 and an empty pc. SaveBack is the callback that copies the
        // saved values.
        LoginService.CtosAction(QnLoginServerOpcode.UserInfo, String.Empty, nickName, 1, birthday, string.Empty, string.Empty, motto, false, this.SaveBack, string.Empty);
    }

    void SaveBack(object obj)
    {
        // The Player is updated before the refresh because LoadEditInfo reads from it, not from
        // this panel.
        UserData.Instance().OwnerInfo.Player.NickName = nickName;
        UserData.Instance().OwnerInfo.Player.Motto = motto;
        UserData.Instance().OwnerInfo.Player.Birthday = birthday;

        GameObject userInfoView = GameObject.Find("UserInfoView");
        if (userInfoView != null)
        {
            UserInfoView view = userInfoView.GetComponent<UserInfoView>();
            view.LoadEditInfo();
        }
        CloseView(null);
    }

    /// <summary>
    /// Records whether the month list is open, so the same arrow click both opens and closes it.
    /// </summary>
    private bool showY = false;
    private void ShowDateYue(GameObject obj)
    {
        if (showY)
        {
            showY = false;
            Transform dateYue = this.transform.FindChild("BackGround/DownSide/Date_yue");
            dateYue.gameObject.SetActive(false);
            return;
        }

        showY = true;
        Transform dateYu = this.transform.FindChild("BackGround/DownSide/Date_yue");
        dateYu.gameObject.SetActive(true);
        Transform trans = dateYu.FindChild("Scroll View/Grid");
        // Destroy is deferred to the end of the frame, so childCount stays fixed and every old
        // entry is cleared before the twelve new ones are added.
        for (int i = 0; i < trans.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(trans.transform.GetChild(i).gameObject);
        }
        //月份
        for (int i = 1; i < 13; i++)
        {
            GameObject yu = NGUITools.AddChild(trans.gameObject, dateNum);
            yu.transform.FindChild("num").GetComponent<UILabel>().text = i + "";
            // Entries stack 80 units apart going down; month i sits at y = -80i, so December is at
            // -960.
            yu.transform.localPosition = new Vector3(0, -i * 80);
            //添加绑定  选中月份
            UIEventListener.Get(yu).onClick = this.ChooseYue;

        }
    }

    private bool showR = false;
    private void ShowDateRi(GameObject obj)
    {
        if (showR)
        {
            showR = false;
            Transform shownDateRi = this.transform.FindChild("BackGround/DownSide/Date_ri");
            shownDateRi.gameObject.SetActive(false);
            return;
        }

        showR = true;
        Transform dateRi = this.transform.FindChild("BackGround/DownSide/Date_ri");
        dateRi.gameObject.SetActive(true);
        Transform trans = dateRi.FindChild("Scroll View/Grid");
        for (int i = 0; i < trans.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(trans.transform.GetChild(i).gameObject);
        }
        // Day counts ignore leap years: 31 or 30 by month, and 29 for February or any other y. For
        // example, y 4 gives 30 entries.
        int day = 31;
        if (y == 1 || y == 3 || y == 5 || y == 7 || y == 8 || y == 10 || y == 12)
        {
            day = 31;
        }
        else if (y == 4 || y == 6 || y == 9 || y == 11)
        {
            day = 30;
        }
        else
        {
            day = 29;
        }
        //day
        for (int i = 1; i <= day; i++)
        {
            GameObject yu = NGUITools.AddChild(trans.gameObject, dateNum);
            yu.transform.FindChild("num").GetComponent<UILabel>().text = i + "";
            yu.transform.localPosition = new Vector3(0, -i * 80);
            //添加绑定  选中日期
            UIEventListener.Get(yu).onClick = this.ChooseRi;
        }
    }
    //选择月份
    private int y = 1;
    /// <summary>
    /// The month is read back from the entry's label text, which is the only link between an entry
    /// and its value.
    /// </summary>
    private void ChooseYue(GameObject obj)
    {
        string t = obj.GetComponentInChildren<UILabel>().text;
        y = int.Parse(t);
        this.transform.Find("BackGround/DownSide/month/Label_yue").GetComponent<UILabel>().text = t;
        // A day past the new month's end (ShowDateRi's day counts) falls back to 1, as in Birthday.
        if (r > (y == 2 ? 29 : y == 4 || y == 6 || y == 9 || y == 11 ? 30 : 31))
        {
            // Example: day 31, then month 4. Since 31 > 30, the day becomes 1 and its label is
            // rewritten.
            r = 1;
            this.transform.Find("BackGround/DownSide/day/Label_ri").GetComponent<UILabel>().text = r + "";
        }
        Transform dateYue = this.transform.FindChild("BackGround/DownSide/Date_yue");
        // Closing the list here and clearing showY means the next arrow click opens it again
        // rather than closing it.
        dateYue.gameObject.SetActive(false);
        showY = false;
    }

    /// <summary>
    /// Same as ChooseYue for the day, with no month check, since the list length already follows y.
    /// </summary>
    private void ChooseRi(GameObject obj)
    {
        string t = obj.GetComponentInChildren<UILabel>().text;
        r = int.Parse(t);
        this.transform.Find("BackGround/DownSide/day/Label_ri").GetComponent<UILabel>().text = t;
        Transform dateRi = this.transform.FindChild("BackGround/DownSide/Date_ri");
        dateRi.gameObject.SetActive(false);
        showR = false;
    }

    /// <summary>
    /// Working copies. The counters fill them during edits, Save overwrites them, and SaveBack
    /// copies them into the Player.
    /// </summary>
    private string nickName=String.Empty;
    private string motto=String.Empty;
    private string birthday = String.Empty;
    /// <summary>
    /// Selected day, starting at 1; it is shared by Save and the check in ChooseYue.
    /// </summary>
    private int r=1;
    /// <summary>
    /// Cuts nickName to 20 bytes with CommandFunc.GetFirstString and shows the byte count as
    /// "n/20". The input's own value is left as typed.
    /// </summary>
    private void ChangeNickNum()
    {
        nickName = nickInput.value;
        if (Encoding.Default.GetByteCount(nickName) > 20)
        {
            nickName = CommandFunc.GetFirstString(nickName, 20);
        }
        this.transform.Find("BackGround/UpSide/NamaNum").GetComponent<UILabel>().text = Encoding.Default.GetByteCount(nickName) + "/20";
    }
    /// <summary>
    /// Same byte trim as ChangeNickNum with a limit of 60; no counter label is updated.
    /// </summary>
    private void ChangeMottoNum()
    {
        motto = mottoInput.value;
        if (Encoding.Default.GetByteCount(motto) > 60)
        {
            motto = CommandFunc.GetFirstString(motto, 60);
        }
    }
}




public class UserInfoView : MonoBehaviour
{
    void Start()
    {
        Transform closeBtn = this.transform.Find("Background_Up/close");
        UIEventListener.Get(closeBtn.gameObject).onClick = this.CloseView;
        Transform birthdayTrans = this.transform.Find("Items/Information/birthdayLabel");
        Transform motto = this.transform.Find("Items/Information/singLabel");
        // The birthday label and the motto label both open the same edit panel.
        UIEventListener.Get(birthdayTrans.gameObject).onClick = this.EditView;
        UIEventListener.Get(motto.gameObject).onClick = this.EditView;
        Init();
    }

    void Init()
    {
        // With no owner loaded, every label keeps its prefab text.
        if (UserData.Instance().OwnerInfo == null)
            return;

        Player player = UserData.Instance().OwnerInfo.Player;

        this.transform.Find("Items/Properties/nickname").GetComponent<UILabel>().text = player.NickName;
        this.transform.Find("Items/Properties/attention_num").GetComponent<UILabel>().text = player.FriendCount + "";
        this.transform.Find("Items/Properties/fans_num").GetComponent<UILabel>().text = player.AttentionCount + "";

        // Motto and birthday are filled by LoadEditInfo, which EditInfoView also calls after a
        // save, so display code for those fields belongs there.
        LoadEditInfo();

        this.transform.Find("Dialog_MyWallet/Gold/amount").GetComponent<UILabel>().text = player.PlayerGold + "";
        this.transform.Find("Dialog_MyWallet/Money/amount").GetComponent<UILabel>().text = player.PlayerMoney + "";
        this.transform.Find("Dialog_MyWallet/Help/amount").GetComponent<UILabel>().text = player.TotalHelp + "";
        this.transform.Find("Dialog_MyWallet/Beike/amount").GetComponent<UILabel>().text = player.Beike + "";
        UITexture texture = this.transform.FindChild("Items/img").GetComponentInChildren<UITexture>();
        SceneSingleInstance.GetInstance().FaceRoundedSquare(player, texture, true, 280, 260, true);
    }

    public void LoadEditInfo()
    {
        Player player = UserData.Instance().OwnerInfo.Player;
        // An empty motto or birthday leaves its label's current text as it is.
        if (!String.IsNullOrEmpty(player.Motto))
        {
            this.transform.Find("Items/Information/singLabel/Label").GetComponent<UILabel>().text = player.Motto;
        }


        if (!String.IsNullOrEmpty(player.Birthday))
        {
            int y = int.Parse(player.Birthday.Split('_')[0]);
            int r = int.Parse(player.Birthday.Split('_')[1]);
            // Example: "3_15" shows 3月15日. The result of CommandFunc.GetXingZuo(3, 15) is added on
            // a second line when it is not empty.
            string birthday = y + "月" + r + "日";
            string xingzuo = CommandFunc.GetXingZuo(y, r);
            if (!String.IsNullOrEmpty(xingzuo))
            {
                birthday += "\n" + xingzuo;
            }
            this.transform.Find("Items/Information/birthdayLabel/Label").GetComponent<UILabel>().text = birthday;
        }
    }

    void CloseView(GameObject obj)
    {
        // Destroys the view by name, then turns MainView's world dragging back on if "UI Root" and
        // MainView are found.
        GameObject userInfoView = GameObject.Find("UserInfoView");
        if (userInfoView != null)
        {
            UnityEngine.Object.Destroy(userInfoView);
        }

        GameObject UiRoot = GameObject.Find("UI Root");
        if (UiRoot != null)
        {
            MainView main = UiRoot.GetComponent<MainView>();
            if (main != null)
            {
                main.OpenWorldDrag(true);
            }
        }
    }


    void EditView(GameObject obj)
    {
        GameObject editPrefab = Resources.Load("Prefab/UI/User/EditInformation") as GameObject;
        GameObject UiRoot = GameObject.Find("UI Root");

        // Each click adds a new panel under "UI Root". The name set next is the one EditInfoView
        // searches for when it closes.
        GameObject editView = NGUITools.AddChild(UiRoot, editPrefab);
        editView.name = "UserInfoEditView";
    }

}
