/*
 * Lazily created shared object that carries resource paths, scene and UI flags, player and friend
 * data, and helper methods. Building helpers pair RuleBuildInfo data with a prefab's child layout.
 * The dress caches differ: dressSprites stays empty until LoadDresses fills it, while
 * dressIconSprites loads on the first GetDressIconSprite call. UI helpers size NGUI textures to
 * fixed limits and map screen pixels to centred UI coordinates. ShowFinger relies on ScreenWidth
 * and ScreenHeight being set beforehand, and realPos is scratch space shared by ShowFinger and
 * ShowTanhao.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class SceneSingleInstance
{
	public string RoomObject = "Prefab/RoomObject/";
	public string UIObject = "Prefab/UI/";
	public string box = "Prefab/box";
	public string player = "Prefab/Player/Main_Player";
	public string rightWall_box = "Prefab/rightWall_box";
	public string leftWall_box = "Prefab/leftWall_box";
	public string buildingSprite = "JalsaTro_Material/Buildings";
	public string dressIconSprite = "JalsaTro_Material/Dress_Icon";
	public string charater = "charater/";
	public string Login = "Login";
	public string SceneName = string.Empty;
	public bool loadCloud = true;
	public bool touchRoom = true;
	public List<Sprite> dressSprites = new List<Sprite>();
	public List<PlayerMapInfo> playerMapInfo = new List<PlayerMapInfo>();
	public string circle = "Circle";
	public string building = "sprites";
	public Texture2D screenShot;
	public byte[] imageBytes;
	public float BuildPositionZ = -0.1f;
	public float PlayerPositionZ = -0.003f;
	public float LittleBuildPosZ = -0.0001f;
	public float NoObstaclesBuildPositionZ = 0.9f;
	public int floorNum = 16;
	/// <summary>
	/// Holds the single object that GetInstance creates on its first call and returns on every
	/// call.
	/// </summary>
	private static SceneSingleInstance instance;

	private AndroidJavaObject jo;
	public bool sceneAdapter = false;//是否设置适配策略
	public bool buildCanMove = false;//是否可移动
	public int sceneModel = 0;//适配模式,1：大厅模式， 2：个人小屋模式
	private List<Sprite> dressIconSprites;
	public FarmInfo farmInfo;
	public FriendInfo friendInfo;
	public Player friendPlayerInfo;//好友对象
	public Color SelectedBuildColor = new Color(1f, 1f, 1f, 0.7f);
	public Color NormalBuildColor = new Color(1f, 1f, 1f, 1f);
	public Color BrownColor = new Color(0.42352942f, 0.28235295f, 0.19607843f, 1f);

	public int Music = 1;
	public int Sound = 1;

	public int ScreenWidth;
	public int ScreenHeight;
	/// <summary>
	/// Private, so GetInstance is the only way to obtain the object.
	/// </summary>
	private SceneSingleInstance()
	{
        
	}

	
	/// <summary>
	/// Fetches the current activity through UnityPlayer.currentActivity on first access and caches
	/// it; AndroidJavaClass works only in an Android player.
	/// </summary>
	public AndroidJavaObject JO{
		get{
			if (jo == null) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			return jo;
		}
	}

	public static SceneSingleInstance GetInstance()
	{
		if (instance == null)
		{
			instance = new SceneSingleInstance();
		}
		return instance;
	}

	/// <summary>
	/// Snaps a position to a grid cell using only points whose buildID is 0, so at least one such
	/// point must exist. It takes the nearest X and the nearest Y independently and returns the
	/// cell matching both. Example: for po = (1.2, 3.1) and free points (1,3), (2,3) and (1,4), the
	/// nearest X is 1 and the nearest Y is 3, giving (1,3). If no point has that X and Y pair, the
	/// first free point's cell is returned.
	/// </summary>
	public IPoint CalculatedV3(Vector3 po, List<Point> pointOld)
	{
		List<Point> source = pointOld.Where((Point c) => c.buildID == 0).ToList<Point>();
		float minX = Mathf.Abs(po.x - source[0].X);
		float minY = Mathf.Abs(po.y - source[0].Y);
		IPoint result = source[0].iPoint;
		Point point = source[0];
		foreach (Point point2 in source)
		{
			if (Mathf.Abs(po.x - point2.X) < minX)
			{
				minX = Mathf.Abs(po.x - point2.X);
				point.X = point2.X;
			}
		}
		foreach (Point point3 in source)
		{
			if (Mathf.Abs(po.y - point3.Y) < minY)
			{
				minY = Mathf.Abs(po.y - point3.Y);
				point.Y = point3.Y;
			}
		}
		foreach (Point point4 in source)
		{
			// Float coordinates are compared with a 0.01 tolerance rather than exact equality.
			if (Mathf.Abs(point4.X - point.X) < 0.01f && Mathf.Abs(point4.Y - point.Y) < 0.01f)
			{
				result = point4.iPoint;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Appends to dressSprites without clearing it, so a second call adds duplicates;
	/// FirstOrDefault in GetDressSprite still returns the first match. The loops cover daoju2 to
	/// daoju5, yifu2 to yifu13 and toufa2 to toufa5.
	/// </summary>
	public void LoadDresses()
	{
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/daoju").ToList<Sprite>());
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/yifu").ToList<Sprite>());
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/toufa").ToList<Sprite>());
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/shenti").ToList<Sprite>());
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/tezheng").ToList<Sprite>());
		this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/wuguan").ToList<Sprite>());
		for (int i = 2; i < 6; i++)
		{
			this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/daoju" + i).ToList<Sprite>());
		}
		for (int i = 2; i < 14; i++)
		{
			this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/yifu" + i).ToList<Sprite>());
		}
		for (int i = 2; i < 6; i++)
		{
			this.dressSprites.AddRange(Resources.LoadAll<Sprite>("charater/toufa" + i).ToList<Sprite>());
		}
	}

	//建筑
	public GameObject SetBuildInfo(List<Sprite> sprites, GameObject obj, string name)
	{
		// Returns null when there are no sprites, the name is empty, or RuleBuildInfo has no rule
		// for the name; otherwise it returns the configured obj.
		if (sprites == null || sprites.Count == 0 || string.IsNullOrEmpty(name))
		{
			return null;
		}
		// obj must carry a PlayerOP, which is written to without a null check.
		PlayerOP component = obj.GetComponent<PlayerOP>();

		RuleBuildDataBase ruleLoadBuild = RuleBuildInfo.GetInstance().GetRuleLoadBuild(name);
		if (ruleLoadBuild == null) {
			return null;
		}
		component.assistBoxNumberX = ruleLoadBuild.assistBoxNumberX;
		component.assistBoxNumberY = ruleLoadBuild.assistBoxNumberY;
		component.ChangeLocalPosition = ruleLoadBuild.ChangeLocalPosition;
		component.ChangeHindLocalPosition = ruleLoadBuild.ruleBuildHind.ChangehindLocalPosition;
		component.AttachmentBuildV3 = ruleLoadBuild.AttachmentBuildV3;
		obj.name = ruleLoadBuild.name;
		// The expected layout is child 0 for the front part, whose child 0 goes to MCPosition and
		// child 1 gets the optional name_2 sprite. Child 1 is the rear part, filled from name_1_2
		// and name_1. A child named qipao is also required.
		Transform transform = obj.transform.GetChild(0);
		transform.localPosition = ruleLoadBuild.ruleBuildFore.buildPosition;
		transform.GetComponent<SpriteRenderer>().sprite = sprites.FirstOrDefault((Sprite c) => c.name == name);
		transform.GetChild(0).localPosition = ruleLoadBuild.ruleBuildFore.MCPosition;
		Sprite sprite = sprites.FirstOrDefault((Sprite c) => c.name == name + "_2");
		if (sprite != null)
		{
			transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = sprite;
		}
		Transform transform2 = obj.transform.GetChild(1);
		Sprite sprite2 = sprites.FirstOrDefault((Sprite c) => c.name == name + "_1_2");
		if (sprite2 != null)
		{
            transform2.GetComponent<SpriteRenderer>().sprite = sprite2;
            // The rear part is placed by world position, while the front part uses localPosition.
            transform2.position = ruleLoadBuild.ruleBuildHind.buildPosition;
			transform2.GetChild(0).localPosition = ruleLoadBuild.ruleBuildHind.MCPosition;
			transform2.GetChild(1).GetComponent<SpriteRenderer>().sprite = sprites.FirstOrDefault((Sprite c) => c.name == name + "_1");
		}
		// Attachment data is applied only for a non-empty list; otherwise specialBuild keeps its
		// existing value.
		if (ruleLoadBuild.AttachmentBuild != null && ruleLoadBuild.AttachmentBuild.Count != 0)
		{
			component.specialBuild = true;
			component.AttachmentPointV3 = ruleLoadBuild.AttachmentBuild;
			component.AttachmentPointV3Turn = ruleLoadBuild.AttachmentBuildTurn;
		}
		obj.transform.Find("qipao").localPosition = ruleLoadBuild.qipaoPosition;
		return obj;
	}

	public void SetBuildingSprites()
	{
	}

	public Sprite GetDressSprite(string name)
	{
		return this.dressSprites.FirstOrDefault((Sprite c) => c.name == name);
	}

	/// <summary>
	/// Both icon atlases, the base path and the one with the "_2" suffix, are loaded on the first
	/// call; later calls search the cached list by sprite name.
	/// </summary>
	public Sprite GetDressIconSprite(string name)
	{
		if (dressIconSprites == null)
		{
			dressIconSprites = new List<Sprite>();
			dressIconSprites = Resources.LoadAll<Sprite>(this.dressIconSprite).ToList();
			dressIconSprites.AddRange(Resources.LoadAll<Sprite>(this.dressIconSprite + "_2").ToList());
		}
		return this.dressIconSprites.FirstOrDefault((Sprite c) => c.name == name);
	}

	/// <summary>
	/// Both branches store model, which defaults to 0; only sceneAdapter differs.
	/// </summary>
	public void SetSceneModel(bool sceneSwitch, int model = 0)
	{
		if (sceneSwitch)
		{
			this.sceneAdapter = true;
			this.sceneModel = model;
		}
		else
		{
			this.sceneAdapter = false;
			this.sceneModel = model;
		}
	}

	/// <summary>
	/// Scales 0–255 channels to 0–1. For example, GetColor(255, 128, 0) gives (1, 0.502, 0, 1),
	/// with alpha defaulting to fully opaque.
	/// </summary>
	public Color GetColor(int R, int G, int B, int A = 255)
	{
		return new Color((float)R / 255f, (float)G / 255f, (float)B / 255f, (float)A / 255f);
	}

	//转场动画
	public void ChangeScene(string sceneName)
	{
		this.SceneName = sceneName;
		GameObject gameObject = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("Prefab/Cloud"));
		gameObject.GetComponent<Animator>().Play("Cloud");
	}

	/// <summary>
	/// Without a SmallFace, the role's default icon is shown and the mask is hidden; with one, the
	/// face URL is loaded and the mask is shown. The mask is touched only when round is true.
	/// </summary>
	public void FaceRoundedSquare(Player player, UITexture itemImg, bool perfect = false, int width = 0, int height = 0, bool round = true)
	{
		if (string.IsNullOrEmpty(player.SmallFace))
		{
			AsyncImageDownload.Instance.SetAsyncImageFromWidth(ImageRes.GetRoleIcon(player.PlayerRole), itemImg, width, height);
			if (round)
			{
				itemImg.transform.Find("mask").gameObject.SetActive(false);
			}
		}
		else
		{
			AsyncImageDownload.Instance.SetAsyncImageFromWidth(player.SmallFace, itemImg, width, height);
			if (round)
			{
				itemImg.transform.Find("mask").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// An empty or null URL leaves the texture unchanged.
	/// </summary>
	public void FaceRoundedSquareURL(string url, UITexture itemImg, bool perfect = false, int width = 0, int height = 0)
	{
		if (!string.IsNullOrEmpty(url))
		{
			AsyncImageDownload.Instance.SetAsyncImage(url, itemImg, false);
		}
	}

	/// <summary>
	/// Takes the native size, then fixes the height at 412 with width following the aspect ratio; a
	/// width over 748 is capped instead. Example: a 1000×500 image becomes 824×412, which is too
	/// wide, so it ends at 748 wide and about 374 high.
	/// </summary>
	public void DiaryPhoto(UITexture texture, Texture2D texture2D)
	{
		texture.mainTexture = texture2D;
		texture.MakePixelPerfect();
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		texture.height = 412;
		if (texture.width > 748)
		{
			texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			texture.width = 748;
		}
	}

	public void ShowFinger(Animation finger, Vector3 pos)
	{
		if (finger != null)
		{
			// touchRoom is cleared while the finger hint is shown.
			touchRoom = false;
			finger.transform.parent.gameObject.SetActive(true);
			finger.Stop();
			finger.Play();
			// Maps screen pixels to UI units centred on the screen middle, scaled by ScreenWidth
			// and ScreenHeight. Example: on a 1080-pixel-wide screen, x = 810 with ScreenWidth
			// 1280 gives (0.75 − 0.5) × 1280 = 320.
			realPos.x = (pos.x / (float)Screen.width - 0.5f) * ScreenWidth;
			realPos.y = (pos.y / (float)Screen.height - 0.5f) * ScreenHeight;
			realPos.z = 0;
			finger.transform.parent.localPosition = realPos;
		}
	}

	//获取ui 坐标
	public Vector3 GetUIScreenPostion(UIWidget screen, Vector3 pos)
	{
		if (screen != null)
		{
			// This is the same centred mapping as ShowFinger but scaled by the widget's size; a
			// null widget gives the origin.
			return new Vector3((pos.x / (float)Screen.width - 0.5f) * screen.width, (pos.y / (float)Screen.height - 0.5f) * screen.height, 0);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Scratch vector for ShowFinger and ShowTanhao; each sets all three components before using
	/// it.
	/// </summary>
	private Vector3 realPos = Vector3.zero;
	public void ShowTanhao(Animation tanhao, Vector3 pos)
	{
		if (tanhao != null)
		{
			tanhao.Stop();
			tanhao.Play();
			realPos = pos;
			// Forces a fixed z regardless of the z that was passed in.
			realPos.z = -99;
			tanhao.transform.position = realPos;
		}
	}

	/// <summary>
	/// Portrait counterpart of DiaryPhoto: the width is fixed at 412 and the height is capped at
	/// 748.
	/// </summary>
	public void DiaryPhotoVertical(UITexture texture, Texture2D texture2D)
	{
		texture.mainTexture = texture2D;
		texture.MakePixelPerfect();
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		texture.width = 412;
		if (texture.height > 748)
		{
			texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			texture.height = 748;
		}
	}

	public void PictureWh(UITexture texture, Texture2D texture2D, int width, int height)
	{
		texture.mainTexture = texture2D;
		texture.width = width;
		texture.height = height;
	}

	public void SetPictureWh(UITexture texture, int width, int height)
	{
		texture.width = width;
		texture.height = height;
	}

	public void PicturePerfectWh(UITexture texture, int width, int height)
	{
        // Any exception during resizing is caught and ignored, so the texture can be left partly
        // resized.
        try
        {
            texture.MakePixelPerfect();
            texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            texture.width = width;
            // Example: with width 300 and height 200, a 600×600 native image becomes 300×300,
            // which is too tall, so it ends at 200×200.
            if (texture.height > height)
            {
                texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                texture.height = height;
            }
        }
        catch (Exception) { }
	}

	public void SetTexturePerfect(UI2DSprite texture, int width, int height)
	{
		// The aspect lock is set to Free before taking the native size, then width-based; a height
		// cap is applied only when height is non-zero.
		texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		texture.MakePixelPerfect();
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		texture.width = width;
		if (texture.width > width)
		{
			texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			texture.width = width;
		}
		if (height != 0 && texture.height > height)
		{
			texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			texture.height = height;
		}
	}
}
