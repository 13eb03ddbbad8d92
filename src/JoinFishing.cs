using UnityEngine;

public class JoinFishing : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // Clears any OpenFishingWin click lock left over, so the join buttons on this freshly
        // opened view can take a click again.
        EventClick.UnRegisterClick(EventClick.OpenFishingWin);
        Transform closeBtn = transform.FindChild("Close");
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseView;

        Transform joinFastlyBtn = transform.FindChild("JoinFastly");
        Transform joinSearchBtn = transform.FindChild("JoinSearch");
        UIEventListener.Get(joinFastlyBtn.gameObject).onClick = JoinFastly;
        UIEventListener.Get(joinSearchBtn.gameObject).onClick = JoinSearch;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void CloseView(GameObject obj = null)
    {
        GameObject view = GameObject.Find("FishingView");
        if (view != null)
        {
            Destroy(view);
        }
    }

    private void JoinFastly(GameObject obj)
    {
        // RegisterClick acts as a guard against repeat taps; it is released when the reply arrives
        // (JoinBack, or FishingService.JoinBack on a refusal), so one join request is sent at a time.
        if (EventClick.RegisterClick(EventClick.OpenFishingWin))
        {
            // An empty scene code asks the server for any session rather than a particular one.
            FishingService.CtosAction((byte)FishingType.JOIN, string.Empty, string.Empty, string.Empty, 0, 0, JoinBack);
        }
    }

    private void JoinSearch(GameObject obj)
    {
        GameObject selectNumView = Resources.Load("Prefab/UI/Fishing/Select_Num") as GameObject;
        GameObject root = GameObject.Find("UI Root");
        GameObject selectNum = NGUITools.AddChild(root, selectNumView);
        selectNum.name = "SelectNumView";
        // The number pad is added before this view is destroyed, and CloseView finds the view by
        // the name "FishingView", so the prefab instance must keep that name.
        CloseView();
    }

    /// <summary>
    /// 加入钓鱼的返回
    /// </summary>
    /// <param name="obj"></param>
    private void JoinBack(object obj)
    {
        // The lock is released before the scene change so the next fishing window starts unlocked.
        EventClick.UnRegisterClick(EventClick.OpenFishingWin);
        SceneSingleInstance.GetInstance().ChangeScene("Fishing");
    }
}
