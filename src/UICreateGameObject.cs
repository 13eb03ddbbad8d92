/*
 * Holds UI event handlers. They show, hide, toggle, add and destroy UI objects, set build flags on
 * SceneSingleInstance and GameSingleInstance, turn MainView's world dragging on or off, and submit
 * a new character's nickname. Several of them find their targets by name through GameObject.Find
 * each time they run, so those scene objects must exist and be active. The handlers keep no state
 * of their own; what they change lives in the singletons and scene objects they touch.
 */
using System.Linq;
using UnityEngine;

public class UICreateGameObject : MonoBehaviour
{
    public Component scripte; //组件
    public string furniture_name; //物件名称
    public string ChangeClothes_name; //换装名称
    public string save_button;

    void Start()
    {
    }
    public void ooo()
    {
    }

    /// <summary>
    /// Checks the nickname in order: empty, under 2 characters, then over 30 characters. Each
    /// failure shows one float alert and returns. These limits count characters, unlike
    /// EditInfoView's byte limits.
    /// </summary>
    public void SavePlayer(int roleId, ItemController item, UIInput nickName,UILabel birthday_yue,UILabel birthday_ri,string fs)
    {
        string _nickname = nickName.value;
        if (string.IsNullOrEmpty(_nickname))
        {
            AlertHelper.ShowFloatAlert("请输入昵称!");
            return;
        }
        if (_nickname.Length < 2)
        {
            AlertHelper.ShowFloatAlert("昵称太短了哦");
            return;
        }
        if (_nickname.Length > 30)
        {
            AlertHelper.ShowFloatAlert("昵称请在30个字以内");
            return;
        }
        HttpHelper.CreateSingleton();
        // pc is read from PlayerPrefs and is empty when nothing is stored under that key.
        string pc = PlayerPrefs.GetString("pc", string.Empty);
        // The chosen dresses are sent as a JSON list of their DressCode values only.
        var dressCodeList = item.ChooseDressList.Select(c => c.DressCode).ToList();
        // Birthday is sent as month label, underscore, day label; "3" and "15" give "3_15", the
        // same shape EditInfoView parses. No callback is passed here.
        LoginService.CtosAction(QnLoginServerOpcode.SetNickname, pc, nickName.value, roleId, birthday_yue.text + "_" + birthday_ri.text, fs, JsonHelper.ToJson(dressCodeList), string.Empty, false, null, string.Empty);
    }

    public void CardCreateObject()
    {
        GameObject Cards = GameObject.Find("Cards");
        if (Cards != null)
        {
            //判断简易模式放置物品
            UIToggle[] toggle_list = Cards.GetComponentsInChildren<UIToggle>();
            if (toggle_list != null)
            {
                foreach (UIToggle toggle in toggle_list)
                {
                    if (toggle.value)
                    {
                        GameObject _build = Resources.Load("Prefab/RoomObject/" + toggle.name, typeof(GameObject)) as GameObject;
                        GameObject game_manager = GameObject.Find("GameManager");
                        if (_build != null && game_manager != null)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("null");
            }
        }
    }
    //关闭UI

    public void DestoryUI(string obj_name)
    {
        // GameObject.Find only sees active objects, so an inactive object with this name is left
        // in place.
        GameObject obj = GameObject.Find(obj_name);
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    //关闭建造
    public void CloseTouchRoom()
    {
        // The three room methods set touchRoom, buildingEditor and buildCanMove as follows: close
        // gives false, true, true; open gives true, false, false; editor gives true, true, true.
        SceneSingleInstance.GetInstance().touchRoom = false;
        // Only the GameSingleInstance flag is guarded against a missing instance;
        // SceneSingleInstance is used unchecked.
        if (GameSingleInstance.GetInstance() != null)
        {
            GameSingleInstance.GetInstance().buildingEditor = true;
        }
        SceneSingleInstance.GetInstance().buildCanMove = true;
    }

    //打开建造
    public void OpenTouchRoom()
    {
        SceneSingleInstance.GetInstance().touchRoom = true;
        if (GameSingleInstance.GetInstance() != null)
        {
            GameSingleInstance.GetInstance().buildingEditor = false;
        }
        SceneSingleInstance.GetInstance().buildCanMove = false;
    }

    public void OpenEditorRoom()
    {
        SceneSingleInstance.GetInstance().touchRoom = true;
        if (GameSingleInstance.GetInstance() != null)
        {
            GameSingleInstance.GetInstance().buildingEditor = true;
        }
        SceneSingleInstance.GetInstance().buildCanMove = true;
    }

    //关闭UI
    public void CloseUI(GameObject obj)
    {
        obj.SetActive(false);
    }
    //打开UI
    public void OpenUI(GameObject obj)
    {
        obj.SetActive(true);
    }
    //转换活动
    public void OpenOrCloseUI(GameObject obj)
    {
        // Flips the object's own active flag, so it toggles even while a hidden parent keeps it
        // from showing.
        obj.SetActive(!obj.activeSelf);
    }

    //销毁UI
    public void UIDestory(GameObject obj)
    {
        Destroy(obj);
    }

    //创建UI
    public void CreateUI(GameObject obj,Transform root)
    {
        // NGUITools.AddChild creates a copy of obj under root, so obj itself can be a prefab.
        NGUITools.AddChild(root.gameObject, obj);
    }
    //销毁UI
    public void UIDestoryByTransform(Transform obj)
    {
        Destroy(obj.gameObject);
    }
  

    //打开名字
    public void OpenUIByName(string obj)
    {
        // The object must be active to be found by name. Only the first UISprite and the first
        // UILabel in it or its children are enabled.
        GameObject _obj = GameObject.Find(obj);
        _obj.GetComponentInChildren<UISprite>().enabled = true;
        _obj.GetComponentInChildren<UILabel>().enabled = true;
    }
    //关闭名字
    public void CloseUIByName(GameObject _obj)
    {
        _obj.GetComponentInChildren<UISprite>().enabled = false;
        _obj.GetComponentInChildren<UILabel>().enabled = false;
    }
    public void DestoryMyself(Transform trans)
    {
        Destroy(trans.gameObject);
    }
    //打开主场景操作
    public void OpenMainDrag()
    {
        // MainView is looked up on "UI Root" on every call, and nothing happens if either one is
        // missing.
        GameObject _UiRoot = GameObject.Find("UI Root");
        if (_UiRoot != null)
        {
            MainView _main = _UiRoot.GetComponent<MainView>();
            if (_main != null)
            {
                _main.OpenWorldDrag(true);
            }
        }
    }
    //关闭主场景的操作
    public void CloseMainDrag()
    {
        GameObject _UiRoot = GameObject.Find("UI Root");
        if (_UiRoot != null)
        {
            MainView _main = _UiRoot.GetComponent<MainView>();
            if (_main != null)
            {
                // Same lookup as OpenMainDrag, but world dragging is turned off.
                _main.OpenWorldDrag(false);
            }
        }
    }
}
