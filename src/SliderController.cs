/*
 * Sub-type tabs for the building screens. Pressing a label highlights it, and releasing it fills a
 * goods grid: from shop items when UIStatus.InBuildingShop is set, and from the player's builds
 * otherwise. Start, ShowFirst and ResetChoose fake a press and then a release, so the label is
 * both highlighted and loaded, and subIndex chooses which label Start opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SliderController : MonoBehaviour
{
    List<UILabel> labels = new List<UILabel>();
    private UISlider slider;
    public int subIndex;

    private GameObject chooseLabel;

    /// <summary>
    /// Colors are given as 0–255 channel values divided by 255.
    /// </summary>
    Color normalColor = new Color(131f / 255, 108 / 255f, 96 / 255f);
    Color selectedColor = new Color(203f / 255, 126 / 255f, 53 / 255f);

    void Start()
    {
        slider = GetComponentInChildren<UISlider>();
        // Passing true includes inactive labels, so hidden tabs also get the handler.
        labels = GetComponentsInChildren<UILabel>(true).ToList();
        foreach (var label in labels)
        {
            UIEventListener.Get(label.gameObject).onPress = LabelPress;
        }

        if (labels != null && labels.Count > subIndex)
        {
            LabelPress(labels[subIndex].gameObject, true);
            LabelPress(labels[subIndex].gameObject, false);
        }
    }

    private void OnFinished()
    {

    }

    private void LabelPress(GameObject obj, bool isPress)
    {
        // Kept for ResetChoose, which replays the last pressed label.
        chooseLabel = obj;
        if (isPress)
        {
            if (GameSingleInstance.GetInstance() != null)
            {
                GameSingleInstance.GetInstance().DeleteErrorBuilding();
            }

            // Colors are reset over every active label under the grandparent, so tabs in sibling
            // groups are cleared too.
            UILabel[] allLabels = obj.transform.parent.parent.GetComponentsInChildren<UILabel>();

            foreach (var l in allLabels)
            {
                l.color = normalColor;
            }

            obj.GetComponent<UILabel>().color = selectedColor;
            return;
        }
        if (!isPress)
        {
            subIndex = 0;
            // Labels without a Param component only change color.
            Param param = obj.GetComponent<UILabel>().GetComponent<Param>();
            if (param != null)
            {
                if (UIStatus.InBuildingShop)
                {
                    List<ShopInfo> shopInfos = UserData.Instance().GetShopInfos(param.data as string, true);

                    // Found by path from the scene root; if the path is missing, nothing is
                    // loaded.
                    Transform grid = obj.transform.root.transform.Find("BuildShop/Furniture_2");

                    if (grid != null)
                    {
                        grid.gameObject.SetActive(true);
                        UIGrid uiGrid = grid.GetComponentInChildren<UIGrid>();

                        // Destroy takes effect at the end of the frame, so childCount does not
                        // shrink while this loop runs and every old cell is marked for removal.
                        for (int i = 0; i < uiGrid.transform.childCount; i++)
                        {
                            Destroy(uiGrid.transform.GetChild(i).gameObject);
                        }

                        BuildGrid buildGrid = uiGrid.gameObject.GetComponent<BuildGrid>();

                        buildGrid.LoadGoods(shopInfos);
                    }
                }
                else
                {
                    List<Build> builds = UserData.Instance().GetBuildByType(Convert.ToInt32(param.data));

                    Transform grid = obj.transform.root.transform.Find("BuildingEditor/Furniture");
                    if (grid != null)
                    {
                        grid.gameObject.SetActive(true);
                        UIGrid uiGrid = grid.GetComponentInChildren<UIGrid>();

                        for (int i = 0; i < uiGrid.transform.childCount; i++)
                        {
                            Destroy(uiGrid.transform.GetChild(i).gameObject);
                        }

                        BuildGrid buildGrid = uiGrid.gameObject.GetComponent<BuildGrid>();

                        RuleBuildType type = RuleData.GetInstance().GetBuildType(Convert.ToInt32(param.data));
                        // The sub-type index is the last digit of SubTypeId minus one; for
                        // example, 23 gives "3" and index 2.
                        string data = type.SubTypeId.ToString();
                        data = data.Substring(data.Length - 1, 1);
                        buildGrid.LoadItems(builds, type.BigType, Convert.ToInt32(data) - 1);
                    }
                }
            }
        }
    }

    public void OpenBoxCollider()
    {
        transform.FindChild("Sprite").GetComponent<BoxCollider2D>().enabled = true;
    }

    public void ResetLabelColor()
    {
        // Besides resetting colors, turns on the touchRoom, buildingEditor and buildCanMove flags.
        SceneSingleInstance.GetInstance().touchRoom = true;
        GameSingleInstance.GetInstance().buildingEditor = true;
        SceneSingleInstance.GetInstance().buildCanMove = true;
        UILabel[] allLabels = GetComponentsInChildren<UILabel>();

        foreach (var l in allLabels)
        {
            l.color = normalColor;
        }
    }

    private IEnumerator sliderValue()
    {
        slider.value = 0;

        while (slider.value < 0.95f)
        {
            slider.value += 0.04f;
            yield return 0;
        }
    }


    public void ShowSub(int index)
    {
        // Only stores the index, which Start reads to pick the label it opens.
        subIndex = index;
    }

    public void Refresh()
    {

    }

    public void ShowFirst()
    {
        if (labels != null && labels.Count > 0)
        {
            LabelPress(labels[0].gameObject, true);
            LabelPress(labels[0].gameObject, false);
        }
    }

    public void ResetChoose()
    {
        // Does nothing until a label has been pressed.
        if (chooseLabel == null)
        {
            return;
        }
        LabelPress(chooseLabel, true);
        LabelPress(chooseLabel, false);
    }
}
