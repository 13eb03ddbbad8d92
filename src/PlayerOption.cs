using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家操作脚本: the house (and farm) editor. It puts builds into the room and drives one edit at
/// a time: the selected build shows the ring of controls ("Circle") and the guide grid of its wall
/// or the floor, and while it is moved its assist boxes. Between two moves a build keeps its cells.
/// </summary>
public class PlayerOption : MonoBehaviour
{
    /// <summary>
    /// 创建建筑物. A build on a shelf (attachmentBuildId != 0) is put on the parent's attachment
    /// points and joins game_Transforms in PlayerOP.Start; any other build is placed at its start
    /// cell, takes its cells and joins game_Transforms at once.
    /// </summary>
    public GameObject CreateStuff(List<Sprite> sprites, GameObject buildClone, Build build, int attachmentBuildId = 0, PlayerOP parent = null)
    {
        GameObject obj = Instantiate(buildClone) as GameObject;
        SceneSingleInstance.GetInstance().SetBuildInfo(sprites, obj, build.BuildCode);
        PlayerOP op = obj.GetComponent<PlayerOP>();
        op.build = build;
        op.SignOriginalLocalPosition();
        UIEventListener.Get(obj.GetComponentInChildren<CircleCollider2D>().gameObject).onClick = BuildClick;
        if (attachmentBuildId == 0)
        {
            obj.transform.position = GameSingleInstance.GetInstance().getBuildPosition(op);
            if (build.IsObstacles == 1)
            {
                GameSingleInstance.GetInstance().Calculate(build.StartX, build.StartY, op.assistBoxNumberX, op.assistBoxNumberY, build.Wall, 1, true, build.BuildId);
            }
            GameSingleInstance.GetInstance().game_Transforms.Add(op);
        }
        else
        {
            GameSingleInstance.GetInstance().InitAttachmentPointListBuild(parent, obj, build, op);
        }
        // The stored turn is applied after the build holds its unturned cells, as a turn in the
        // editor does.
        if (build.RotationType != 0)
        {
            op.ChangeDirection();
        }
        op.AttachmentPoint();
        return obj;
    }

    /// <summary>
    /// In edit mode a tap on a build selects it.
    /// </summary>
    private void BuildClick(GameObject obj)
    {
        if (GameSingleInstance.GetInstance().buildingEditor)
        {
            SelectedBuild(obj.GetComponentInParent<PlayerOP>().gameObject);
        }
    }

    /// <summary>
    /// 选中建筑物 (null: nothing to select, e.g. no room was left for a new build): ends the edit
    /// in progress and puts the ring of controls and the guides up for this build. It keeps its
    /// cells until its move control is pressed.
    /// </summary>
    public void SelectedBuild(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        EditViewClose();
        PlayerOP op = obj.GetComponent<PlayerOP>();
        op.CreateCircle();
        SetWallAndFloorLine(op.build.Wall, true);
    }

    /// <summary>
    /// 关闭编辑: removes the assist boxes and the ring of the build being edited, and the guides.
    /// </summary>
    public void EditViewClose()
    {
        GameObject circle = GameObject.Find(SceneSingleInstance.GetInstance().circle);
        if (circle != null)
        {
            circle.GetComponentInParent<PlayerOP>().DeleteAssistBox();
            Destroy(circle);
        }
        SetWallAndFloorLine(0, false);
    }

    /// <summary>
    /// 保存建筑: sends the pending changes (buildHandler, Save) and clears them.
    /// </summary>
    public void SaveBuilding()
    {
        if (GameSingleInstance.GetInstance().buildInfos.Count != 0)
        {
            string context = JsonHelper.ToJson(GameSingleInstance.GetInstance().buildInfos);
            BuildService.CtosAction((int)BuildMethodType.Save, context);
            GameSingleInstance.GetInstance().buildInfos.Clear();
            UIStatus.BuildChange = true;
        }
    }

    /// <summary>
    /// 显示或隐藏墙和地板的向导线. The house keeps the floor guides in the first child of
    /// GuidesFile and the wall guides in the second; the farm has only floor guides, right under
    /// GuidesFile.
    /// </summary>
    /// <param name="wall">0 地板， 1 左墙，2 右墙</param>
    public void SetWallAndFloorLine(int wall, bool show)
    {
        GenerateRoom room = GameSingleInstance.GetInstance().generateRoom;
        room.GuidesFile.gameObject.SetActive(show);
        if (!(room is FarmRoom))
        {
            room.GuidesFile.GetChild(0).gameObject.SetActive(wall == 0);
            room.GuidesFile.GetChild(1).gameObject.SetActive(wall != 0);
        }
    }

    /// <summary>
    /// 开始移动: frees the build's cells, puts its assist boxes up and records the press the drag
    /// is measured from.
    /// </summary>
    public void CircleMoveBegin(Transform build)
    {
        PlayerOP op = build.GetComponent<PlayerOP>();
        op.DeleteAssistBox();
        op.ShowAssistBox();
    }

    /// <summary>
    /// 结束移动: the build takes the cells it was dropped on, or goes back where the move began.
    /// </summary>
    public void MoveEnd(Transform build)
    {
        PlayerOP op = build.GetComponent<PlayerOP>();
        UpdateBuildingPositionIndex(build, op.build.Wall);
        op.CloseAssistBox();
        op.DeleteAssistOriBox();
    }

    /// <summary>
    /// 更新建筑的格子索引: the cell the build stands on becomes its StartX and StartY; a cell on
    /// a shelf also makes that shelf its AttachmentBuildId (0 for a floor or wall cell).
    /// </summary>
    public void UpdateBuildingPositionIndex(Transform build, int wall)
    {
        PlayerOP op = build.GetComponent<PlayerOP>();
        Vector3 index = GameSingleInstance.GetInstance().GetBuildingPositionIndex(build.position, wall);
        op.build.StartX = (int)index.x;
        op.build.StartY = (int)index.y;
        op.build.AttachmentBuildId = (int)index.z;
    }
}
