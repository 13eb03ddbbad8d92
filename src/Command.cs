/*
 * Handlers for UI buttons that switch the game between modes by setting flags on the
 * GameSingleInstance and SceneSingleInstance singletons and on UserData, then change scenes,
 * toggle objects, save or remove buildings, or spawn a test building. The farm and room edit
 * handlers come in enter and quit pairs that set the same flags one way and back. FarmEditModel
 * removes layer bits with - and FarmQuitModel adds them back with +, so the masks stay right only
 * while the two calls alternate, starting with edit.
 */
using UnityEngine;

public class Command : MonoBehaviour {
	
	public string nnnn;
	/// <summary>
	/// Cached on the first null call to OnAndOffPlayer.
	/// </summary>
	private GameObject player;
	// Use this for initialization
	void Start () {
	}
	
	public void OpenEventMask()
	{
		GameSingleInstance.GetInstance().cameraEventMask.AddCameraEventMask(10);
	}
	
	public void DeleteEventMask()
	{
		GameSingleInstance.GetInstance().cameraEventMask.DeleteCameraEventMask(10);
	}
	
	public void DeleteCircle()
	{
		Destroy(GameObject.Find(SceneSingleInstance.GetInstance().circle));
	}
	
	public void OnAndOffPlayer(GameObject _obj)
	{
		// A null argument toggles the cached Player object; any other object is toggled directly.
		if(null==_obj){
			// Find skips inactive objects, so the player found first is kept to be shown again.
			if(null==player)
				player=GameObject.Find("Player");
			GameObject p=player;
			p.SetActive(!p.activeSelf);
		}
		else{
			_obj.SetActive(!_obj.activeSelf);
		}
	}
	
	public void DeleteErrorBuilding()
	{
		GameObject circleObj=GameObject.Find("Circle");
		if(null!=circleObj)
			Destroy(circleObj.transform.root.gameObject );
	}
	
	public void SavaBuildings()
	{
		GameSingleInstance.GetInstance().playerOption.SaveBuilding();
		// Buildings are saved first, then the error building is removed, then the cloned build
		// list is emptied.
		GameSingleInstance.GetInstance().DeleteErrorBuilding();
		
		UserData.Instance().BuildCloneData.Clear();
	}
	
	public void ChangeSceneToRoloShot()
	{
		SceneSingleInstance.GetInstance().ChangeScene("RoleScreenShot");
	}
	
	public void ChangeSceneToRoomShot(Transform button1,Transform main_buttons)
	{
		// The two passed buttons are hidden before the PhotoShot prefab is added as a child of
		// this object's root.
		button1.gameObject.SetActive(false);
		main_buttons.gameObject.SetActive(false);
		
		GameObject photoShot = NGUITools.AddChild(transform.root.gameObject, Resources.Load<GameObject>(SceneSingleInstance.GetInstance().UIObject+"PhotoShot/PhotoShot"));
		photoShot.name="PhotoShot";
	}
	
	public void FarmEditModel()
	{
		GameSingleInstance.GetInstance().buildingEditor=true;
		((FarmRoom)GameSingleInstance.GetInstance().generateRoom).planting=false;
		SceneSingleInstance.GetInstance().buildCanMove=true;
		// The farm's current builds are copied into UserData before editing starts.
		UserData.Instance().CloneBuilds(SceneSingleInstance.GetInstance().farmInfo.Builds);
		UICamera cam=GameSingleInstance.GetInstance()._camera.GetComponent<UICamera>();
		// Subtracting the bit expects it to be set. For example, if Plant were layer 12, 4096 is
		// taken from the mask, and a second call without a quit in between would take it again.
		cam.eventReceiverMask-=1<<LayerMask.NameToLayer("Plant");
		GameSingleInstance.GetInstance()._camera.cullingMask-=1<<LayerMask.NameToLayer("Player");
	
	}
	
	public void FarmQuitModel()
	{
		GameSingleInstance.GetInstance().buildingEditor=false;
		((FarmRoom)GameSingleInstance.GetInstance().generateRoom).planting=true;
		SceneSingleInstance.GetInstance().buildCanMove=false;
		UICamera cam=GameSingleInstance.GetInstance()._camera.GetComponent<UICamera>();
		cam.eventReceiverMask+=1<<LayerMask.NameToLayer("Plant");
		GameSingleInstance.GetInstance()._camera.cullingMask+=1<<LayerMask.NameToLayer("Player");
	}
	
	public void FarmHouseOut()
	{
		UIStatus.FriendId=0;
		UIStatus.LoadOwner=true;
		SceneSingleInstance.GetInstance().friendInfo=null;
		SceneSingleInstance.GetInstance().friendPlayerInfo=null;
		SceneSingleInstance.GetInstance().farmInfo=null;
	}
	
	public void EditModel()
	{
		PlayerMove player=GameSingleInstance.GetInstance().player;
		player.OutBuild();
		// Layer 9 is the layer CreatUI.ChangePlayerPositionToMain puts the Player on.
		GameSingleInstance.GetInstance().CameraMask(9,false);
		player.moving=true;
		GameSingleInstance.GetInstance().roomMove.flag=false;
		UserData.Instance().CloneBuild();
		GameSingleInstance.GetInstance().buildingEditor=true;
		SceneSingleInstance.GetInstance().buildCanMove=true;
	}
	
	public void QuitEditModel()
	{
		SceneSingleInstance.GetInstance().touchRoom=true;
		GameSingleInstance.GetInstance().player.moving=false;
		// Reverses EditModel's camera mask, movement and room flags.
		GameSingleInstance.GetInstance().CameraMask(9,true);
		GameSingleInstance.GetInstance().roomMove.flag=true;
		GameSingleInstance.GetInstance().buildingEditor=false;
		GameSingleInstance.GetInstance().playerOption.SetWallAndFloorLine(0,false);
		SceneSingleInstance.GetInstance().buildCanMove=false;
	}
	
	
	public void NotSaveWarning()
	{
		print(transform.root.gameObject .name );
	}
	
	public void InputChange(UILabel label,UILabel tip)
	{
		// The tip shows only while the label text is null or empty.
		if(string.IsNullOrEmpty(label.text)){
			tip.enabled=true;
		}
		else{
			tip.enabled=false;
		}
	}
	
	//用于生成建筑的代码
	public void TestNewBuilding(string buildCode)
	{
		// Every field except BuildCode is fixed, so only the code passed in changes between test
		// buildings.
		Build modelB=new Build();
		modelB.BuildId=64;
		modelB.BuildCode=buildCode;
		modelB.BuildFlag=1;
		modelB.Wall=0;
		modelB.BuildType=5003;
		modelB.IsObstacles=1;
		modelB.EnableCover=0;
		modelB.EnableCoverEd=1;
		GameSingleInstance.GetInstance().generateRoom.CreateUserBuild(modelB,1);
	}
}
