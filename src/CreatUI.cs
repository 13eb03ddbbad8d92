/*
 * UI handlers that request farm or travel data and switch scene once it arrives, add prefab copies
 * under a parent, and move the Player model between the dress-up container and the main scene. For
 * the container the model goes to layer 8 at scale 100x100x1; for the main scene it goes to layer
 * 9 at unit scale. Other handlers reload the level after resetting buildings, or clear all
 * furniture from the room after a confirm alert.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatUI : MonoBehaviour
{
    public Vector3 cardPos;

    void Start()
    {
    }

    public void ffffff()
    {

        // The scene change happens only inside the callback, after farmInfo is set, so the Farm
        // scene loads with its data.
        FarmService.CtosAction(1, UIStatus.FriendId, string.Empty, string.Empty, 0, 0, 0, string.Empty, obj =>
            {
                SceneSingleInstance.GetInstance().farmInfo = obj as FarmInfo;
                SceneSingleInstance.GetInstance().ChangeScene("Farm");
            });
    }

    public void TravelButtonTest()
    {
        // As with the farm request, playerMapInfo is set before the Travel scene loads.
        TravelService.CtosAction(1, string.Empty, string.Empty, 0, 0, 0, null,
            obj =>
                {
                    SceneSingleInstance.GetInstance().playerMapInfo = obj as List<PlayerMapInfo>;

                    SceneSingleInstance.GetInstance().ChangeScene("Travel");
                });
    }

    public void CreateUIObj(GameObject obj, GameObject parent, Vector3 pos)
    {
        // A null prefab adds nothing, and the child keeps the prefab's name.
        if (null != obj)
        {
            GameObject child = NGUITools.AddChild(parent, obj);
            if (null != child)
            {
                child.name = obj.name;
                // The given position is set as the child's local position.
                child.transform.localPosition = pos;
            }
        }
    }
    
    
    #region 换装初始站位
    public void ChangePlayerPosition(GameObject p_obj, GameObject g1, GameObject g2, GameObject g3,GameObject g4)
    {
        // Kill with no arguments stops every running HOTween tween, not only tweens on these
        // objects.
        Holoville.HOTween.HOTween.Kill();
        g1.layer = 8;
        g2.layer = 8;
        g3.layer = 8;
        g4.layer = 8;
        // GetComponentsInChildren includes p_obj's own transform, so the root also moves to layer
        // 8; inactive children are not returned and keep their layer.
        Transform[] trans = p_obj.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            t.gameObject.layer = 8;
        }
        p_obj.transform.parent = GameObject.Find("player_Container").transform;
        p_obj.transform.localPosition = new Vector3(0, 0, 0);
        // This 100x scale is undone by ChangePlayerPositionToMain, which sets it back to 1.
        p_obj.transform.localScale = new Vector3(100, 100, 1);
        
    }

    public void ChangePlayerPositionToMain()
    {
        GameObject obj = GameObject.Find("Player");
        Transform[] trans = obj.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            t.gameObject.layer = 9;
        }
        
        // Detaching first means the zero position is the world origin, not a spot inside the
        // container.
        obj.transform.parent = null;
        obj.transform.position = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    #endregion

    public void ResetBuildings()
    {
        // ResetBuildList runs only if buildInfos has entries; loadCloud is cleared either way
        // before the current level reloads asynchronously.
        if (GameSingleInstance.GetInstance().buildInfos.Count != 0)
        {
            UserData.Instance().ResetBuildList();
        }
        SceneSingleInstance.GetInstance().loadCloud = false;
        Application.LoadLevelAsync(Application.loadedLevel);
    }

    public void ReturnMainRoom()
    {
        SceneSingleInstance.GetInstance().SetSceneModel(true, 2);
    }

    /// <summary>
    /// 清理放在地板上的所有家具
    /// </summary>

    public void ClearBuildings()
    {

        AlertHelper.ShowAlert("是否删除当前房间内的所有家具？", () =>
        {
            GameSingleInstance.GetInstance().playerOption.EditViewClose();

            // Each placed piece gets IntoBuild(build, 2), flag 0, rotation 0, is written back
            // through UpdateBuild and is destroyed. The list is cleared after the loop because
            // changing it inside foreach would throw.
            if (GameSingleInstance.GetInstance().game_Transforms != null && GameSingleInstance.GetInstance().game_Transforms.Count != 0)
            {
                foreach (PlayerOP player in GameSingleInstance.GetInstance().game_Transforms)
                {
                    GameSingleInstance.GetInstance().IntoBuild(player.build, 2);
                    Build build = player.build;
                    build.BuildFlag = 0;
                    build.RotationType = 0;
                    UserData.Instance().UpdateBuild(build);
                    Destroy(player.gameObject);
                }
                GameSingleInstance.GetInstance().game_Transforms.Clear();
                GameSingleInstance.GetInstance().generateRoom.ResetFloorListState();
            }

        }, null);
    }
}
