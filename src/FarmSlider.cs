/*
 * Runs the farm build category menu. Pressing a label highlights it. Releasing it loads that
 * category's builds into the FarmBuildGrid under FurnitureScrollView. Start wires the labels and
 * hides the menu, and ShowFirst replays a press and release on the first label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FarmSlider : MonoBehaviour
{

    public Transform FurnitureScrollView;

    private UISlider slider;
    private List<UILabel> labels;

    private Color normalColor = new Color(131f / 255, 108f / 255, 96f / 255);
    private Color selectedColor = new Color(203f / 255, 126f / 255, 53f / 255);

    void Start()
    {
        slider = GetComponentInChildren<UISlider>();
        // Includes inactive labels. Each needs a Param holding a build type id for the release
        // step.
        labels = GetComponentsInChildren<UILabel>(true).ToList();
        foreach (var item in labels)
        {
            UIEventListener.Get(item.gameObject).onPress = LabelPress;
        }
        slider.value = 0;
        gameObject.SetActive(false);
    }
    private void LabelPress(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            ResetLabelColor();
            obj.GetComponent<UILabel>().color = selectedColor;
            return;
        }
        Param param = obj.GetComponent<UILabel>().GetComponent<Param>();
        UILabel label = obj.GetComponent<UILabel>();
		List<Build> builds = UserData.Instance().GetFarmBuildByType(System.Convert.ToInt32(param.data));
        FurnitureScrollView.gameObject.SetActive(true);
        FarmBuildGrid grid = FurnitureScrollView.Find("Scroll View/Grid").GetComponent<FarmBuildGrid>();
		RuleBuildType buildType = RuleData.GetInstance().GetBuildType(System.Convert.ToInt32(param.data));

		// Only the last digit of SubTypeId is used, minus one. Example: 602 gives "2", then 1.
		string subType = buildType.SubTypeId.ToString();
		subType = subType.Substring(subType.Length - 1, 1);
        grid.LoadItems(builds, buildType.BigType, int.Parse(subType) - 1);
    }

    public void OpenBoxCollider()
    { 
        transform.FindChild("Sprite").GetComponent<BoxCollider2D>().enabled = true;
    }
    public void CloseCollider2D(BoxCollider2D collider2D)
    {
        slider.value = 0;
		collider2D.enabled = false;
    }
    /// <summary>
    /// Starts at 0 and adds 0.04 per frame until the value reaches 0.95, which takes 24 frames and
    /// ends at 0.96.
    /// </summary>
    IEnumerator sliderValue()
    {
        slider.value = 0;
        while (slider.value < 0.95f)
        {
            slider.value += 0.04f;
            yield return 0;
        }
    }

    public void ShowFirst()
    {
        // Before Start has run, labels is null and nothing happens.
        if (labels != null && labels.Count > 0)
        {
            LabelPress(labels[0].gameObject, true);
            LabelPress(labels[0].gameObject, false);
        }
    }

    public void ResetLabelColor()
    {
        foreach (var item in labels)
        {
            item.color = normalColor;
        }
    }
}
