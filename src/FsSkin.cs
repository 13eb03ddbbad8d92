/*
 * Lets the player pick a skin from a column of clickable widgets. Start wires every child widget's
 * click to SkinClick and places the highlight sprite from the stored skin code. Each click slides
 * the highlight to the clicked widget, records a new code and reskins the player object's "DR" and
 * "UL" children.
 */
using UnityEngine;
using System.Collections;

public class FsSkin : MonoBehaviour
{
    public UISprite sprite;
    public string fs = string.Empty;
    private UIWidget[] widgets;

    public GameObject playerGameOjbect;
    // Use this for initialization
    void Start()
    {
        widgets = GetComponentsInChildren<UIWidget>();

        foreach (var widget in widgets)
        {
            UIEventListener.Get(widget.gameObject).onClick = SkinClick;
        }
        fs = UserData.Instance().OwnerInfo.Player.PlayerFs;
        // The code is reduced to its number before placing the highlight: for "FS003", removing
        // "FS0" gives "03", trimming gives "3", and y = -326 + 73 * 3 = -107.
        string FSNum = fs.Replace("FS0", string.Empty);
        FSNum = FSNum.TrimStart('0');
        int countNum=int.Parse(FSNum);
        int y = -326 + 73 * countNum;
        if (sprite != null)
        {
            sprite.transform.localPosition = new UnityEngine.Vector3(7, y, 0);
        }
    }

    private void SkinClick(GameObject obj)
    {
        StartCoroutine(SelectedMove(sprite.transform, obj.transform));

        fs = "FS0" + obj.name;
        CharaterHelper.ChangePlayerSkin(playerGameOjbect.transform.FindChild("DR").gameObject, obj.name, true, false);
        CharaterHelper.ChangePlayerSkin(playerGameOjbect.transform.FindChild("UL").gameObject, obj.name, false, false);
    }

    private IEnumerator SelectedMove(Transform select, Transform widget)
    {
        foreach (var w in widgets)
        {
            // Colliders stay off until the highlight arrives, so a second click cannot start a
            // competing move.
            w.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        Vector3 targetPosition = new Vector3(select.position.x, widget.position.y, select.position.z);

        while (Mathf.Abs(select.position.y - targetPosition.y) > 0.01f)
        {
            select.position = Vector3.Lerp(select.position, targetPosition, Time.deltaTime * 5f);
            yield return 0;
        }
        foreach (var w in widgets)
        {
            w.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
