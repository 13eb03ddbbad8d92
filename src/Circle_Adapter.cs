/*
 * Sets up a ring of handle buttons around a placed item. In Start, each child is scaled to cancel
 * the root's x scale and given a press handler. Pressing a handle enlarges it by 10%, and pressing
 * "circle_move" starts a move. Releasing restores the handle's scale and acts on its name: close
 * deletes the handle, sure drops the assist box and destroys the ring, move ends the move, and
 * turn flips the item and re-centres the ring on the item's sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class Circle_Adapter : MonoBehaviour
{

    Vector3 oriScale;
    void Start()
    {
        // GetComponentsInChildren includes this object's own transform at index 0, which is why
        // the loop starts at 1 and the root's scale serves as the reference.
        Transform[] allChildren = GetComponentsInChildren<Transform>();

        float firstOriginalScale = allChildren[0].localScale.x;
        for (int i = 1; i < allChildren.Length; i++)
        {
            // Only the root's x scale is used, for both x and y; z is set to 1.
            allChildren[i].localScale = new Vector3(1 / firstOriginalScale, 1 / firstOriginalScale, 1); //两头相乘等于一（统一大小）

            UIEventListener.Get(allChildren[i].gameObject).onPress = SetCircle;
        }


    }

    void SetCircle(GameObject cell, bool ispress)
    {

        if (ispress)
        {
            // oriScale is a single field shared by all handles, so each release restores the scale
            // saved by the most recent press.
            oriScale = cell.transform.localScale;
            cell.transform.localScale *= 1.1f;
            switch (cell.name)
            {
                case "circle_move":
                    GameSingleInstance.GetInstance().playerOption.CircleMoveBegin(cell.GetComponentInParent<PlayerOP>().transform);
                    break;
                default:
                    break;
            }
        }
        else if (!ispress)
        {
            cell.transform.localScale = oriScale;
            switch (cell.name)
            {
                case "circle_close":
                    GameSingleInstance.GetInstance().DeleteObject(cell);
                    break;
                case "circle_sure":
                    SaveBuildInfo(cell.transform.parent.gameObject);
                    break;
                case "circle_move":
                    GameSingleInstance.GetInstance().playerOption.MoveEnd(cell.GetComponentInParent<PlayerOP>().transform);
                    break;
                case "circle_turn":
                    TurnStuff(cell.GetComponentInParent<PlayerOP>());
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// obj is the ring root, meaning the handle's parent, and the PlayerOP sits on that root's
    /// parent. Destroying obj removes the whole ring with every one of its handles.
    /// </summary>
    private void SaveBuildInfo(GameObject obj)
    {
        PlayerOP _pop = obj.transform.parent.GetComponent<PlayerOP>();
        _pop.DeleteAssistBox();
      
        Destroy(obj);
    }


    private static Dictionary<string, int> ji;

    private static Dictionary<string, int> jj;

    /// <summary>
    /// After ChangeDirection(1), the ring root is moved to the x and y of the first SpriteRenderer
    /// found under the PlayerOP, keeping its own z.
    /// </summary>
    private void TurnStuff(PlayerOP op)
    {
        op.ChangeDirection(1);
        Vector3 v3 = op.GetComponentInChildren<SpriteRenderer>().transform.localPosition;

        this.transform.localPosition = new Vector3(v3.x, v3.y, this.transform.localPosition.z);
    }

}
