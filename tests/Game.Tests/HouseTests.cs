// The house jobs D1-D15 (shared/JOBS.md), and the rules and error paths they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HouseTests : GameTest
{
    private static GameSingleInstance GSI => GameSingleInstance.GetInstance();

    /// <summary>The account's potted plant (a new player's stored build), placed in the house at the cell.</summary>
    private GameServer.Build PlacePlant(string account, int x, int y)
    {
        Register(account);
        GameServer.Build plant = State.FindByCode(account).Builds.First(b => b.BuildType == 3002);
        plant.BuildFlag = 1;
        plant.StartX = x;
        plant.StartY = y;
        return plant;
    }

    /// <summary>Signs in (tutorial done) and enters the own house by the World's house button ((I) BuildClickFunc.EntryHouse).</summary>
    private void EnterHouse(string account = "demo1")
    {
        PlayerPrefs.SetInt("Teach", 1);
        SignIn(account);
        Find("UI Root/house/_MyHouse").AddComponent<BuildClickFunc>().EntryHouse();
        EndTransition();
    }

    /// <summary>Edit mode (the edit button, (I) Command.EditModel), then the editor's tab, sub-tab and first furniture cell.</summary>
    private static void PlaceFromEditor(string tab, string label)
    {
        Find("UI Root").GetComponent<Command>().EditModel();
        UICamera.Click(Find("UI Root/BuildingEditor/Bottom_UI/Buttons/" + tab));
        Settle();
        UICamera.Click(Find("UI Root/BuildingEditor/Bottom_UI/Button_Tec/Labels/" + label));
        Settle();
        UICamera.Click(Find("UI Root/BuildingEditor/Furniture/Scroll View/Grid/BuildCell(Clone)"));
        Settle();
    }

    /// <summary>The edit ring on the selected build, with the controls and the script its prefab held (src/PlayerOP.cs:1053).</summary>
    private static Transform Ring()
    {
        Transform ring = Find("Circle").transform;
        foreach (string control in new[] { "circle_move", "circle_turn", "circle_close", "circle_sure" }) ring.Find(control);
        ring.gameObject.AddComponent<Circle_Adapter>();
        Settle();
        return ring;
    }

    private static PlayerOP Op(int buildId) => GSI.GetBuildOp(buildId);

    [Fact]
    public void D1_EnterOwnHouse()
    {
        PlayerPrefs.SetInt("Teach", 1);
        SignIn();
        UIStatus.LoadOwner = false;
        Find("UI Root/house/_MyHouse").AddComponent<BuildClickFunc>().EntryHouse();
        Assert.Equal("Main", SSI.SceneName);
        EndTransition();
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void D2_LoadHouseDrawsThePlacedBuilds()
    {
        GameServer.Build plant = PlacePlant("demo1", 5, 6);
        EnterHouse();
        PlayerOP op = Op(plant.BuildId);
        Assert.Equal(GSI.generateRoom.getBuildPosition(5, 6, 0).x, op.transform.position.x);
        Assert.Equal(GSI.generateRoom.getBuildPosition(5, 6, 0).y, op.transform.position.y);
        Assert.Single(GSI.game_Transforms);
        Assert.True(GSI.generateRoom.ownerBtns.activeSelf);
        Assert.False(GSI.generateRoom.visitBtn.activeSelf);
        Assert.False(GSI.friend.gameObject.activeSelf);
    }

    [Fact]
    public void D3_EditModeAndBack()
    {
        EnterHouse();
        Command command = Find("UI Root").GetComponent<Command>();
        command.EditModel();
        Assert.True(GSI.buildingEditor);
        Assert.False(GSI.roomMove.flag);
        Assert.True(SSI.buildCanMove);
        Assert.Equal(UserData.Instance().OwnerInfo.BuildList.Count, UserData.Instance().BuildCloneData.Count);
        command.QuitEditModel();
        Assert.False(GSI.buildingEditor);
        Assert.True(GSI.roomMove.flag);
    }

    [Fact]
    public void D4_PlaceMoveTurnAndStoreFurniture()
    {
        EnterHouse();
        Build plant = UserData.Instance().OwnerInfo.BuildList.First(b => b.BuildType == 3002);
        PlaceFromEditor("decoration/3", "Label_2");
        Assert.Equal(1, plant.BuildFlag);
        Assert.Equal(2, GSI.buildInfos.Single().Type);

        Transform ring = Ring();
        UICamera.Click(ring.Find("circle_turn").gameObject);
        Assert.Equal(2, plant.RotationType);

        // The drag (pointer input, which the stand-in has none of) leaves the build on a grid point: here cell (9, 3).
        PlayerOP op = Op(plant.BuildId);
        GameObject move = ring.Find("circle_move").gameObject;
        move.SendMessage("OnPress", true);
        op.transform.position = GSI.generateRoom.getBuildPosition(9, 3, 0);
        move.SendMessage("OnPress", false);
        Assert.Equal((9, 3), (plant.StartX, plant.StartY));
        Assert.Equal((9, 3, 2), (GSI.buildInfos.Single().X, GSI.buildInfos.Single().Y, GSI.buildInfos.Single().RotationType));

        UICamera.Click(ring.Find("circle_close").gameObject);
        Settle();
        Assert.Equal(0, plant.BuildFlag);
        Assert.Equal(3, GSI.buildInfos.Single().Type);
        Assert.Empty(GSI.game_Transforms);
    }

    [Fact]
    public void D5_SaveLayoutKeepsItOnTheServer()
    {
        EnterHouse();
        PlaceFromEditor("decoration/3", "Label_2");
        Build plant = UserData.Instance().OwnerInfo.BuildList.First(b => b.BuildType == 3002);
        Find("UI Root").GetComponent<Command>().SavaBuildings();
        Settle();
        GameServer.Build saved = State.FindByCode("demo1").Builds.Single(b => b.BuildId == plant.BuildId);
        Assert.Equal((1, plant.StartX, plant.StartY), (saved.BuildFlag, saved.StartX, saved.StartY));
        Assert.Empty(GSI.buildInfos);
        Assert.True(UIStatus.BuildChange);
        Assert.Null(Find("Circle"));
    }
}
