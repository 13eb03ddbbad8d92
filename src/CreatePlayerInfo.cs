/*
 * Role picker. On Start each of Circle_1 to Circle_3 gets a Param holding its index and a click
 * handler, and the Player is dressed for the current RoleId. Clicking a circle stores its index as
 * RoleId, moves the Next_Selected highlight to it and redresses. Next passes RoleId to
 * AttireButtons and calls CreatePlayerInformation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatePlayerInfo : MonoBehaviour
{
    public AttireButtons attireButtons;
    /// <summary>
    /// Left at 0, the first ChangeDress in Start loads the list for role 0 and makes the false call
    /// for both PS7001 and PS1001.
    /// </summary>
    public int RoleId = 0;

    private GameObject player;

    void Start()
    {
        player = GameObject.Find("Player");
        for (int i = 1; i <= 3; i++)
        {
            Transform transform = this.transform.FindChild("Container/Circle_" + i);
            Param para = transform.gameObject.AddComponent<Param>();

            para.data = i;
            UIEventListener.Get(transform.gameObject).onClick = ChooseRole;
        }

        this.ChangeDress();

        CharaterHelper.ChangePlayerSkin(player, "03", true);

        Transform trans = this.transform.FindChild("Container/Next");
        UIEventListener.Get(trans.gameObject).onClick = Next;
    }

    private void ChooseRole(GameObject obj)
    {
        Param para = obj.GetComponent<Param>();
        int roleID = System.Convert.ToInt32(para.data);
        // Clicking the role that is already chosen does nothing.
        if (RoleId == roleID)
        {
            return;
        }

        RoleId = roleID;

        // Every highlight is turned off before the chosen one is turned on, so only one shows.
        for (int i = 1; i <= 3; i++)
        {
            Transform transform = this.transform.FindChild("Container/Circle_" + i);
            transform.FindChild("Next_Selected").gameObject.SetActive(false);
        }

        Transform trans = this.transform.FindChild("Container/Circle_" + RoleId);
        trans.FindChild("Next_Selected").gameObject.SetActive(true);

        this.ChangeDress();
    }

    void ChangeDress()
    {
        List<RuleInitDress> dress = RuleData.GetInstance().GetInitAllDress(RoleId);

        foreach (RuleInitDress d in dress)
        {
            CharaterHelper.ChangeDress(player, d.DressCode, true, true);
        }

        // PS7001 gets the false call for every role except 1 and PS1001 for every role except 2;
        // role 3 gets it for both.
        if (RoleId != 1)
        {
            CharaterHelper.ChangeDress(player, "PS7001", false, true);
        }

        if (RoleId != 2)
        {
            CharaterHelper.ChangeDress(player, "PS1001", false, true);
        }
    }

    void Next(GameObject obj)
    {
        attireButtons.RoleId = RoleId;

        attireButtons.CreatePlayerInformation();
    }
}
