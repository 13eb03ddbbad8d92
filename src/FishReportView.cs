/*
 * Fills in and closes a catch report panel. Start hooks the child "Button" to Close, which
 * destroys whatever object is named "FishReport" in the scene. ShowInfo picks the icon, name and
 * badges from the report's ReportType.
 */
using UnityEngine;

public class FishReportView : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Transform layerCancel = transform.FindChild("Button");
		// FindChild returns null if there is no "Button" child, so this line would throw.
		UIEventListener.Get(layerCancel.gameObject).onClick = Close;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Close(GameObject obj)
    {
        // Finds the panel by its global name rather than using this object; does nothing if none
        // exists.
        GameObject report = GameObject.Find("FishReport");
        if (report != null)
        {
            Destroy(report);
        }
    }

    public void ShowInfo(FishReport report)
    {
        UITexture img = transform.FindChild("Bubbles/img").GetComponent<UITexture>();
        Transform name = transform.FindChild("Bubbles/fishName");

        // Type 1 and type 2 have their own branches; any other value is shown as a chest, with
        // FishCode passed as the chest id.
        if (report.ReportType == 1)
        {
            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetRubbishIcon(), img, true);
            name.GetComponent<UILabel>().text = "垃圾";
            transform.FindChild("Coin").gameObject.SetActive(true);
            transform.FindChild("Coin").GetComponent<UILabel>().text = "金币 ：";
            transform.FindChild("Coin/Num").GetComponent<UILabel>().text = "10";
        }
        else if (report.ReportType == 2)
        {
            RuleFishBase data = RuleData.GetInstance().GetFishBase(report.FishCode);
            // An unknown fish code leaves the panel as it was.
            if (data == null) return;

            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetFishIcon(data.FishType, true), img, true);
            // The child path is built from the data, e.g. FishSize 3 gives "Bubbles/Mark/size3"
            // and FishStar 2 gives "star_2"; a single star shows no mark.
            transform.FindChild("Bubbles/Mark/size" + data.FishSize).gameObject.SetActive(true);
            if (data.FishStar > 1)
            {
                transform.FindChild("Bubbles/Mark/star_"+data.FishStar).gameObject.SetActive(true);
            }
            if (data.Beike > 0)
            {
                transform.FindChild("Coin").gameObject.SetActive(true);
                transform.FindChild("Coin/Num").GetComponent<UILabel>().text = data.Beike + "";
            }
            // A positive AddBeiKe turns on the "new" mark and shows the amount gained.
            if (report.AddBeiKe > 0)
            {
                transform.FindChild("Bubbles/Mark/new").gameObject.SetActive(true);
                transform.FindChild("Obtain").gameObject.SetActive(true);
                transform.FindChild("Obtain/Num").GetComponent<UILabel>().text = report.AddBeiKe + "";
            }
            name.GetComponent<UILabel>().text = data.FishName;
        }
        else
        {
            AsyncImageDownload.Instance.SetAsyncImage(ImageRes.GetFishChestIcon(report.FishCode), img, true);
            name.GetComponent<UILabel>().text = "宝箱";
        }
    }
}
