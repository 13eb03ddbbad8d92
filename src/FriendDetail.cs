/*
 * Fills a friend-profile panel from a player record and wires its grid buttons to one click
 * handler that branches on each button's object name. LoadInfo takes a full PlayerInfo, while
 * LoadPlayer wraps a bare Player into the stored PlayerInfo. Both write the same labels by child
 * index, so the panel hierarchy's order must stay fixed. LoadDress dresses the preview model and
 * keeps the dress list for the diary button. Follow and unfollow requests go through
 * FriendService, and their callbacks update the stored player, this panel's labels and, through
 * Attention, the icon on the list row passed in as obj.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FriendDetail : MonoBehaviour
{
    /// <summary>
    /// Root of the preview character whose clothes and skin LoadDress changes.
    /// </summary>
    public Transform playerGameObject;

    /// <summary>
    /// Set by LoadInfo or LoadPlayer and read by every click branch, so one of them must run before
    /// any button is pressed.
    /// </summary>
    private PlayerInfo _player;
    /// <summary>
    /// List row that opened this panel; when it is null, Attention leaves the row alone.
    /// </summary>
    private GameObject itemObj;

    /// <summary>
    /// Dress list kept from LoadDress, used by the diary button only when the PlayerInfo has no
    /// DresseList of its own.
    /// </summary>
    private List<Dress> dressesTemp;
    // Use this for initialization
    void Start()
    {
    }

    public void LoadInfo(PlayerInfo player, GameObject obj)
    {
        _player = player;
        itemObj = obj;
        // Every UISprite under the first UIGrid becomes a button, and its GameObject name ("1" to
        // "4") picks the branch in FriendButtonClick.
        UISprite[] sprites = GetComponentInChildren<UIGrid>().GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            UIEventListener.Get(sprite.gameObject).onClick = FriendButtonClick;
        }

        // Child 1/1 holds the nickname label at index 0 and the signature label at index 1;
        // reordering these children breaks both lookups.
        transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UILabel>().text = _player.Player.NickName;
        transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<UILabel>().text = "个性签名: " + _player.Player.Motto;

        transform.FindChild("Heart/Label").GetComponent<UILabel>().text = _player.Player.Help + "";
        transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = _player.Player.FriendCount.ToString();
        transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = _player.Player.AttentionCount.ToString();
        // An IsAttention value other than 0 or 1 leaves the button label as it is in the prefab.
        if (_player.Player.IsAttention == 0)
        {
            transform.GetChild(2).GetChild(1).GetComponentInChildren<UILabel>().text = "关注";
        }
        else if (_player.Player.IsAttention == 1)
        {
            transform.GetChild(2).GetChild(1).GetComponentInChildren<UILabel>().text = "取消关注";
        }
    }

    public void LoadPlayer(Player player, GameObject obj)
    {
        // An existing PlayerInfo is reused and only its Player is replaced, so a DresseList from
        // an earlier LoadInfo survives.
        if (_player == null) _player = new PlayerInfo();
           
        _player.Player = player;

        itemObj = obj;
        UISprite[] sprites = GetComponentInChildren<UIGrid>().GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            UIEventListener.Get(sprite.gameObject).onClick = FriendButtonClick;
        }

        transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UILabel>().text = player.NickName;
        transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<UILabel>().text = "个性签名: " + player.Motto;

        transform.FindChild("Heart/Label").GetComponent<UILabel>().text = player.Help + "";
        transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = player.FriendCount.ToString();
        transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = player.AttentionCount.ToString();
        if (player.IsAttention == 0)
        {
            transform.GetChild(2).GetChild(1).GetComponentInChildren<UILabel>().text = "关注";
        }
        else if (player.IsAttention == 1)
        {
            transform.GetChild(2).GetChild(1).GetComponentInChildren<UILabel>().text = "取消关注";
        }

        
    }

    public void LoadDress(List<Dress> dresses, Player pl)
    {
        dressesTemp = dresses;
        // Only worn dresses (DressFlag 1) are applied, so the flag passed to ChangeDress below is
        // always true.
        List<Dress> wears = dresses.Where(c => c.DressFlag == 1).ToList();
        foreach (var item in wears)
        {
            CharaterHelper.ChangeDress(playerGameObject.gameObject, item.DressCode,item.DressFlag==1,true,true);
        }

        // The skin code is the last two characters of PlayerFs, so PlayerFs must be at least two
        // characters long or Substring throws.
        CharaterHelper.ChangePlayerSkin(playerGameObject.gameObject,pl.PlayerFs.Substring(pl.PlayerFs.Length-2),true,true);
    }

    private void FriendButtonClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "1":
                // RegisterClick gates the house-entry action, so repeated taps do not start
                // several scene loads.
                if (EventClick.RegisterClick(EventClick.EntryHouse))
                {
                    // UIStatus.LoadOwner tells whose house is loaded. A visit to the house already
                    // shown stops here with a float alert.
                    if (UIStatus.LoadOwner)
                    {
                        if (_player.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                        {
                            AlertHelper.ShowFloatAlert("已经在自己房间了哦！！！");
                            return;
                        }
                    }
                    else
                    {
                        if (UIStatus.FriendId == _player.Player.PlayerId)
                        {
                            AlertHelper.ShowFloatAlert("已经在于玩家房间了哦！！！");
                            return;
                        }
                    }
                    // The target house is recorded in the static UIStatus before Main reloads.
                    // Your own house sets LoadOwner and resets FriendId to 0.
                    if (_player.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                    {
                        UIStatus.LoadOwner = true;
                        UIStatus.FriendId = 0;
                    }
                    else
                    {
                        UIStatus.LoadOwner = false;
                        UIStatus.FriendId = _player.Player.PlayerId;
                    }
                    // The panel is found by its own name and destroyed before the scene changes.
                    GameObject friendView = GameObject.Find(transform.name);
                    if (friendView != null)
                    {
                        Destroy(friendView);
                    }
                    GameObject win = GameObject.Find("UI Root");
                    if (win != null)
                    {
                        var mainView = win.GetComponent<MainView>();
                        // Pending invokes on MainView are cancelled so they do not fire while the
                        // scene is switching.
                        if (mainView != null) mainView.CancelInvokes();
                    }
                    SceneSingleInstance.GetInstance().ChangeScene("Main");
                }
                break;
            case "2":
                if (_player.Player.PlayerId == UserData.Instance().OwnerInfo.Player.PlayerId)
                {
                    AlertHelper.ShowFloatAlert("不能对自己添加关注哦！！！");
                }
                else
                {
                    // The follow or unfollow request is sent. The label and count change only in
                    // the callback, after the reply.
                    if (_player.Player.IsAttention == 0)
                    {
                        FriendService.CtosAction((byte)FriendType.ATT, _player.Player.PlayerId, string.Empty, 0, 0, 0, 0, AttentionBack);

                    }
                    else if (_player.Player.IsAttention == 1)
                    {
                        FriendService.CtosAction((byte)FriendType.CANCEL, _player.Player.PlayerId, string.Empty, 0, 0, 0, 0, DelAttentionBack);
                    }
                }
                break;
            case "3":
                if (_player.Player != null)
                {
                    GameObject diaryView = Resources.Load("Prefab/UI/Diary/Diary") as GameObject;
                    GameObject win = GameObject.Find("UI Root");
                    GameObject diary = NGUITools.AddChild(win, diaryView);
                    diary.name = "DiaryView";

                    Diary friendDiary = diary.GetComponentInChildren<Diary>();
                    friendDiary.method = DiaryType.Friend;
                    friendDiary.friendPlayer = _player.Player;
                    // PlayerInfo.DresseList takes priority. dressesTemp is used only when it is
                    // non-empty; otherwise dressInfo is left unset.
                    if (_player.DresseList != null)
                        friendDiary.dressInfo = _player.DresseList;
                    else if (dressesTemp != null && dressesTemp.Count != 0)
                        friendDiary.dressInfo = dressesTemp;
                   
                }
                // The panel is destroyed even when _player.Player is null and no diary opened.
                Destroy(gameObject);
                break;
            case "4":
                break;
            default:
                break;
        }
    }

    private void AttentionBack(object obj)
    {
        //关注
        transform.FindChild("Grid/2/Label").GetComponent<UILabel>().text = "取消关注";
        // Counts change locally without reloading from the server; for example, an AttentionCount
        // of 5 is shown as 6. These labels are found by path, unlike the index lookups in
        // LoadInfo.
        _player.Player.IsAttention = 1;
        _player.Player.AttentionCount++;
        transform.FindChild("Attented/sum").GetComponent<UILabel>().text = _player.Player.AttentionCount.ToString();
        Attention();
    }

    private void DelAttentionBack(object obj)
    {
        //取消关注
        transform.FindChild("Grid/2/Label").GetComponent<UILabel>().text = "关注";
        _player.Player.IsAttention = 0;
        // Mirrors AttentionBack, so an AttentionCount of 6 drops back to 5.
        _player.Player.AttentionCount--;

        transform.FindChild("Attented/sum").GetComponent<UILabel>().text = _player.Player.AttentionCount.ToString();
        Attention();
    }

    //关注后刷新关注按钮
    private void Attention()
    {
        // The row icon is the first grandchild of itemObj.
        if (itemObj != null)
        {
            if (_player.Player.IsAttention == 1)
            {
                UISprite item = itemObj.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
                item.gameObject.SetActive(true);
                item.spriteName = "Fishing_Selected";
            }
            else
            {
                UISprite item = itemObj.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
                item.gameObject.SetActive(false);
            }
            // The mutual-follow check runs after the single-follow branch, so its
            // Friend_Connection sprite overrides Fishing_Selected. Moving it earlier would let
            // that branch overwrite it.
            if (_player.Player.BothAttention == 1 && _player.Player.IsAttention == 1)
            {
                UISprite item = itemObj.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
                item.gameObject.SetActive(true);
                item.spriteName = "Friend_Connection";
            }
        }
    }
}
