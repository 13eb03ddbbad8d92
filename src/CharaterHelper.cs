/*
 * Dresses a character from rule tables. ChangeDress sets or clears the sprites on the child
 * transforms listed for a dress code's front or back load entry. ChangePlayerSkin tints the skin's
 * child sprites with one of ten preset colours. Both methods write either scene SpriteRenderers or
 * UI2DSprite widgets, chosen by isUI, and take sprites by name from
 * SceneSingleInstance.dressSprites. A child path that is not found under the player is skipped
 * without any message.
 */
using UnityEngine;
using System.Linq;

public class CharaterHelper : MonoBehaviour
{

    public CharaterHelper()
    {

    }

    void Start()
    {

    }

    /// <summary>
    /// 改变角色的服饰
    /// </summary>
    /// <param name="player">角色对象</param>
    /// <param name="dressCode">属性ID 服装表</param>
    /// <param name="wear">是否穿着 false 为不穿着服装</param>
    public static void ChangeDress(GameObject player, string dressCode, bool wear = true, bool fore = true, bool isUI = false)
    {
        if (player == null)
        {
            print("找不到人物对象");
            return;
        }

        // A dress code with no load rule does nothing at all.
        RuleLoadDress _loadBase = RuleDress.GetInstance().GetRuleLoadDress(dressCode);
        if (_loadBase != null)
        {
            // fore picks the front-facing load entry; otherwise the back entry is used.
            LoadDirDress _dress = fore ? _loadBase.loadForeDress : _loadBase.loadHindDress;
            if (_dress == null || _dress.loadDress == null)
            {
                // Returning here also skips the "SY001" reset further down.
                return;
            }
            foreach (var load in _dress.loadDress)
            {
                // Each load path is looked up relative to the player's own transform.
                Transform _tf = player.transform.FindChild(load.Path);
                if (_tf != null)
                {
                    if (wear)
                    {
                        if (isUI)
                        {
                            RuleDressBase _base = RuleData.GetInstance().GetDressBase(dressCode);
                            // Type "2007" is also resized to the sprite's native pixel size. A body
                            // layer such as "SY001" has no base row.
                            if (_base != null && _base.DressType == "2007")
                            {
                                _tf.GetComponent<UI2DSprite>().sprite2D = SceneSingleInstance.GetInstance().dressSprites.FirstOrDefault(c => c.name == load.Code);
                                _tf.GetComponent<UI2DSprite>().MakePixelPerfect();
                            }
                            else
                            {
                                // FirstOrDefault returns null when no sprite is named load.Code,
                                // so a missing sprite clears the layer instead of leaving the old
                                // one.
                                _tf.GetComponent<UI2DSprite>().sprite2D = SceneSingleInstance.GetInstance().dressSprites.FirstOrDefault(c => c.name == load.Code);
                            }
                        }
                        else
                        {
                            _tf.GetComponent<SpriteRenderer>().sprite = SceneSingleInstance.GetInstance().dressSprites.FirstOrDefault(c => c.name == load.Code);
                        }
                    }
                    else
                    {
                        if (isUI)
                        {
                            // Removing a piece clears only the sprite, on the same kind of
                            // renderer that wearing it would use.
                            _tf.GetComponent<UI2DSprite>().sprite2D = null;
                        }
                        else
                        {
                            _tf.GetComponent<SpriteRenderer>().sprite = null;
                        }
                    }
                }
            }
            // Removing a 2002 or 2003 item re-wears "SY001" on the same side in the same mode. wear
            // is true there, so the recursion goes one level only.
            if (!wear)
            {
                //如果没穿着服装并且服装为上下装则需要重置上下装
                //如果为袜子/鞋子类型 则重置上下装袜子
                RuleDressBase _base = RuleData.GetInstance().GetDressBase(dressCode);
                if (_base.DressType == "2002" || _base.DressType == "2003")
                {
                    ChangeDress(player, "SY001", true, fore, isUI);
                }
            }
        }



    }

    public static void ChangePlayerSkin(GameObject player, string name, bool fore = true, bool isUI = false)
    {

        if (player == null)
        {
            print("找不到人物对象");
            return;
        }


        // All skin layers come from the single load rule keyed "skin".
        RuleLoadDress _loadBase = RuleDress.GetInstance().GetRuleLoadDress("skin");
        if (_loadBase != null)
        {
            LoadDirDress _dress = fore ? _loadBase.loadForeDress : _loadBase.loadHindDress;
            foreach (var load in _dress.loadDress)
            {
                string path = load.Path;
                if (!fore)
                {
                    // Back-facing skin layers use the same paths with "_BM" appended.
                    path += "_BM";
                }
                Transform _tf = player.transform.FindChild(path);
                if (_tf != null)
                {
                    if (isUI)
                    {
                        // name must be an integer string, because int.Parse throws FormatException
                        // on anything else. Example: "3" selects preset 3 from FaceColor.
                        _tf.GetComponent<UI2DSprite>().color = FaceColor(int.Parse(name));
                    }
                    else
                    {
                        _tf.GetComponent<SpriteRenderer>().color = FaceColor(int.Parse(name));
                    }

                }
            }
        }

    }

    /// <summary>
    /// Maps 1 to 10 to preset tints. Any other number, including 0, gives opaque white, which
    /// leaves a sprite's own colours unchanged.
    /// </summary>
    private static Color FaceColor(int num)
    {
        Color c = new Color(1f, 1f, 1f, 1f);
        switch (num)
        {
            case 1:
                c = new Color(1f, 0.9372549f, 0.9607843f, 1f);
                break;
            case 2:
                c = new Color(1f, 0.89411765f, 0.827451f, 1f);
                break;
            case 3:
                c = new Color(1f, 0.8666667f, 0.73333335f, 1f);
                break;
            case 4:
                c = new Color(0.8980392f, 0.7647059f, 0.6784314f, 1f);
                break;
            case 5:
                c = new Color(0.96862745f, 0.81960785f, 0.54509807f, 1f);
                break;
            case 6:
                c = new Color(0.627451f, 0.40784314f, 0.2509804f, 1f);
                break;
            case 7:
                c = new Color(0.49019608f, 0.4f, 0.3764706f, 1f);
                break;
            case 8:
                c = new Color(0.2784314f, 0.20784314f, 0.2f, 1f);
                break;
            case 9:
                c = new Color(0.5686275f, 0.87058824f, 0.85882354f, 1f);
                break;
            case 10:
                c = new Color(0.6627451f, 0.84313726f, 0.49803922f, 1f);
                break;
            default:
                c = new Color(1f, 1f, 1f, 1f);
                break;
        }
        return c;
    }

}
