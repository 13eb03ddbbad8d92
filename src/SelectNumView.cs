/*
 * Lets the player enter a four-digit scene number on a keypad and join that fishing scene. Keypad
 * presses append the button's label text to sceneCode and echo it into the four top slots. Clear
 * empties both the list and the slots. Submit sends the joined code only when exactly four digits
 * are present, and JoinBack closes the view, releases the click guard and loads the Fishing scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectNumView : MonoBehaviour {

    private List<UILabel> selectLabs;
    private List<string> sceneCode = new List<string>();

    // Use this for initialization
    void Start()
    {
        Transform closeBtn = transform.FindChild("Close");
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseView;

        // Keys are named 1 to 5 in Line1 and 6 to 10 in Line2, but the digit entered is each key's
        // label text, not its name.
        for (int i = 1; i < 6; i++)
        {
            Transform tempTran = transform.FindChild("Down/Line1").FindChild("" + i);
            UIEventListener.Get(tempTran.gameObject).onClick = SelectNum;
        }
        for (int i = 6; i < 11; i++)
        {
            Transform tempTran = transform.FindChild("Down/Line2").FindChild("" + i);
            UIEventListener.Get(tempTran.gameObject).onClick = SelectNum;
        }

        Transform clearBtn = transform.FindChild("Down/Clear");
        Transform submitBtn = transform.FindChild("Down/Submit");
        UIEventListener.Get(clearBtn.gameObject).onClick = ClearNum;
        UIEventListener.Get(submitBtn.gameObject).onClick = Submit;

        selectLabs = new List<UILabel>();
        // Four display slots, Top/1 to Top/4, matching the maximum code length checked in
        // SelectNum and Submit.
        for (int i = 1; i < 5; i++)
        {
            UILabel tempLab = transform.FindChild("Top/" + i).GetComponentInChildren<UILabel>();
            selectLabs.Add(tempLab);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void CloseView(GameObject obj = null)
    {
        GameObject selectView = GameObject.Find("SelectNumView");
        if (selectView != null)
        {
            Destroy(selectView);
        }
    }

    private void SelectNum(GameObject obj)
    {
        // Presses after the fourth digit are ignored until Clear is pressed.
        if (sceneCode.Count == 4)
        {
            return;
        }
        string numStr = obj.GetComponentInChildren<UILabel>().text;
        sceneCode.Add(numStr);
        // The slot index is count minus one, so the third digit lands in selectLabs[2].
        selectLabs[sceneCode.Count - 1].text = numStr;
    }

    private void ClearNum(GameObject obj)
    {
        sceneCode.Clear();
        foreach (UILabel item in selectLabs)
        {
            item.text = string.Empty;
        }
    }

    private void Submit(GameObject obj)
    {
        if (sceneCode.Count != 4)
        {
            AlertHelper.ShowFloatAlert("请输入4位场景编号");
        }
        else
        {
            // The guard blocks duplicate join requests until JoinBack releases it.
            if (EventClick.RegisterClick(EventClick.OpenFishingWin))
            {
                // The digits are concatenated with no separator; for example, "1", "0", "2", "3"
                // becomes "1023".
                FishingService.CtosAction((byte)FishingType.JOIN, string.Join(string.Empty, sceneCode.ToArray()), string.Empty, string.Empty, 0, 0, JoinBack);
            }
        }
    }

    private void JoinBack(object obj)
    {
        CloseView();
        EventClick.UnRegisterClick(EventClick.OpenFishingWin);
        SceneSingleInstance.GetInstance().ChangeScene("Fishing");
    }
}
