/*
 * Turns three press handlers into on/off switches for the player's hair, eye and foot pieces. Each
 * handler flips the active state of a check-mark object and wears code "0001" when the mark turns
 * on or "0000" when it turns off. The handlers are kept in _onEvenPress, keyed by a code string,
 * and are built in Awake. The marks are found in nameGO by the names "F_sure", "Y_sure" and
 * "K_sure", so those keys must be present before any handler or InitTwo runs, or the dictionary
 * indexer throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddUI : MonoBehaviour
{
    public TextAsset layoutcfg;
    public TextAsset positioncfg;
    public GameObject uiroot;
    public UIAtlas thisUiAtlas;
    public Font uifont;
    public PlayerEquip myPlayerEquip;
    private Dictionary<string, GameObject> nameGO = new Dictionary<string, GameObject>();
    /// <summary>
    /// Press handlers keyed by a code string; Dictionary.Add throws if the same key is added twice,
    /// so Init must run only once per instance.
    /// </summary>
    private Dictionary<string, UIEventListener.BoolDelegate> _onEvenPress = new Dictionary<string, UIEventListener.BoolDelegate>();

    void Awake()
    {
        Init();
    }

    void Init()
    {
        _onEvenPress.Add("F0001", (GameObject g, bool b) =>
        {
            // Only the press-down half acts (b true), so one press and release flips the choice
            // exactly once.
            if (b)
            {
                if (this.nameGO["F_sure"].activeSelf)
                {
                    this.nameGO["F_sure"].SetActive(false);
                    myPlayerEquip.ChangeHair("0000");
                }
                else
                {
                    this.nameGO["F_sure"].SetActive(true);
                    myPlayerEquip.ChangeHair("0001");
                }
            }
        });

        // Same toggle as the hair handler, driving the "Y_sure" mark and ChangeEye.
        _onEvenPress.Add("Y0001", (GameObject g, bool b) =>
        {
            if (b)
            {
                if (this.nameGO["Y_sure"].activeSelf)
                {
                    this.nameGO["Y_sure"].SetActive(false);
                    myPlayerEquip.ChangeEye("0000");
                }
                else
                {
                    this.nameGO["Y_sure"].SetActive(true);
                    myPlayerEquip.ChangeEye("0001");
                }
            }
        });

        // Same toggle again, driving the "K_sure" mark and CHangeFoot.
        _onEvenPress.Add("K0001", (GameObject g, bool b) =>
        {
            if (b)
            {
                if (this.nameGO["K_sure"].activeSelf)
                {
                    this.nameGO["K_sure"].SetActive(false);
                    myPlayerEquip.CHangeFoot("0000");
                }
                else
                {
                    this.nameGO["K_sure"].SetActive(true);
                    myPlayerEquip.CHangeFoot("0001");
                }
            }
        });
    }

    /// <summary>
    /// Hides all three marks so every piece reads as unselected. It then takes PlayerEquip from
    /// this same GameObject, replacing whatever was assigned to myPlayerEquip in the inspector.
    /// </summary>
    void InitTwo()
    {
        this.nameGO["F_sure"].SetActive(false);
        this.nameGO["Y_sure"].SetActive(false);
        this.nameGO["K_sure"].SetActive(false);
        myPlayerEquip = this.gameObject.GetComponent<PlayerEquip>();
    }



}
