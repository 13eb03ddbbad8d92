/*
 * Skin picker that starts from the code "FS003". On each click of a child widget it slides the
 * highlight sprite to that widget, stores "FS0" plus the widget's name and reskins the scene
 * object found by the name "Player".
 */
using UnityEngine;
using System.Collections;

public class SkinAspecter : MonoBehaviour
{
    public UISprite sprite;
    public string fs = string.Empty;
    private UIWidget[] widgets;

    // Use this for initialization
    void Start()
    {
        widgets = GetComponentsInChildren<UIWidget>();

        foreach (var widget in widgets)
        {
            UIEventListener.Get(widget.gameObject).onClick = SkinClick;
        }

        fs = "FS003";
    }

    private void SkinClick(GameObject obj)
    {
        StartCoroutine(SelectedMove(sprite.transform, obj.transform));

        fs = "FS0" + obj.name;	

		GameObject player = GameObject.Find("Player");
		CharaterHelper.ChangePlayerSkin(player, obj.name, true, false);
    }

    private IEnumerator SelectedMove(Transform select, Transform widget)
    {
        foreach (var w in widgets)
        {
            w.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        Vector3 targetPosition = new Vector3(select.position.x, widget.position.y, select.position.z);

        while (Mathf.Abs(select.position.y - targetPosition.y) > 0.01f)
        {
            // Each frame closes a share of the remaining gap set by deltaTime * 5, so the move
            // slows as it nears the target and ends once y is within 0.01.
            select.position = Vector3.Lerp(select.position, targetPosition, Time.deltaTime * 5f);
            yield return 0;
        }
        foreach (var w in widgets)
        {
            w.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
