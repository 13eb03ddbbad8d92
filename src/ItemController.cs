/*
 * Fills a scroll grid with the starting dresses RuleData returns for a type and role, four cells
 * per row and at least four rows. Each cell gets the dress record in a Param component and
 * ChooseDress as its click handler. ChooseDressList holds the chosen dresses and outlives grid
 * rebuilds, so rebuilt cells re-show their highlight. Before adding a dress, ChooseDress drops any
 * chosen dress of the same DressType. cells maps each DressCode to its latest cell so an earlier
 * pick's highlight can be cleared when it is replaced.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ItemController : MonoBehaviour
{
    /// <summary>
    /// Keyed by DressCode; each rebuild overwrites entries, so a value always points to the cell
    /// from the most recent GetTextures call for that code.
    /// </summary>
    System.Collections.Generic.Dictionary<string, Transform> cells = new System.Collections.Generic.Dictionary<string, Transform>();
    public List<RuleDressBase> ChooseDressList = new List<RuleDressBase>();

    /// <summary>
    /// DressType values that cannot be deselected by clicking their highlighted cell; they can only
    /// be swapped for another dress of the same type.
    /// </summary>
    System.Collections.Generic.List<string> mustTypes = new System.Collections.Generic.List<string>
	{
		"1001",
		"1002",
		"2001",
		"1003",
		"1004",
		"1005",
		"1006"
	};
    GameObject player;

    void Start()
    {
        // Looked up by name once at Start; ChooseDress passes it to every ChangeDress call.
        player =  GameObject.Find("Player");
    }

    public void DeleteItems()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
        // during this loop and every old row is visited.
        for (int i = 0; i < base.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
        }
    }

    public void GetTextures(int type, int roleId)
    {
        this.DeleteItems();
        System.Collections.Generic.List<RuleInitDress> result = RuleData.GetInstance().GetInitDress(type, roleId);
		if (result != null && result.Count != 0)
		{
		    GameObject linePrefab = Resources.Load("Prefab/UI/CreatePlayer_Line", typeof(GameObject)) as GameObject;
		    // Row count is ceil(count / 4) with a floor of 4. For example, 9 dresses give
		    // ceil(2.25) = 3, raised to 4 rows; 17 give 5. Extra rows stay as empty prefab lines.
		    float rowCount = Mathf.Ceil((float)result.Count / 4f);
		    if (rowCount < 4f)
		    {
		        rowCount = 4f;
		    }
		    for (int i = 0; i < (int)rowCount; i++)
		    {
		        GameObject line = global::NGUITools.AddChild(base.gameObject, linePrefab);
		        // Rows are spaced 235 units apart downward, so row 2 sits at y = -470.
		        line.transform.localPosition = new Vector3(0f, -(float)i * 235);
		        for (int j = 0; j < 4; j++)
		        {
		            // Fills rows left to right: row 1, column 2 gives index 6.
		            int index = i * 4 + j;
		            if (index < result.Count)
		            {
		                RuleInitDress ruleInitDress = result[index];
		                // The line prefab is expected to name its cells Item_1 to Item_4; a
		                // missing cell leaves that dress unshown.
		                Transform transform = line.transform.FindChild("Item_" + (j + 1));
		                if (transform != null)
		                {
		                    UI2DSprite icon = transform.GetComponentInChildren<UI2DSprite>();
		                    icon.sprite2D = SceneSingleInstance.GetInstance().GetDressIconSprite(ruleInitDress.DressCode);
		                    icon.MakePixelPerfect();
		                    RuleDressBase dressBase = RuleData.GetInstance().GetDressBase(ruleInitDress.DressCode);
		                    // The existing Param is reused on cells that already have one, and
		                    // ChooseDress reads the dress record back from it.
		                    Param param = transform.gameObject.GetComponent<Param>();
		                    if (param == null)
		                    {
		                        Param addedParam = transform.gameObject.AddComponent<Param>();
		                        addedParam.data = dressBase;
		                    }
		                    else
		                    {
		                        param.data = dressBase;
		                    }
		                    // Re-highlights dresses already chosen, so a selection made under one
		                    // type survives when the grid is rebuilt for another.
		                    RuleDressBase ruleDressBase = global::System.Linq.Enumerable.FirstOrDefault<RuleDressBase>(this.ChooseDressList,
		                        (RuleDressBase c) => c.DressCode == ruleInitDress.DressCode);
		                    if (ruleDressBase != null)
		                    {
		                        transform.FindChild("Selected").gameObject.SetActive(true);
		                    }
		                    // Overwriting rather than adding again keeps the newest cell for a
		                    // code, in place of one in a row that DeleteItems destroyed.
		                    if (!this.cells.ContainsKey(dressBase.DressCode))
		                    {
		                        this.cells.Add(dressBase.DressCode, transform);
		                    }
		                    else
		                    {
		                        this.cells[dressBase.DressCode] = transform;
		                    }
		                    UIEventListener.Get(transform.gameObject).onClick = new UIEventListener.VoidDelegate(this.ChooseDress);
		                }
		            }
		        }
		    }
		}
        // Runs even when RuleData returned nothing, so the empty view is still scrolled back to
        // its start.
        UIScrollView scrollView = base.transform.parent.GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }


    /// <summary>
    /// Click handler. Clicking a chosen dress removes it and clears its highlight, unless its type
    /// is in mustTypes. Clicking another dress first removes any chosen dress of the same type and
    /// clears its cell's highlight. It then puts the clicked dress on the player, highlights it and
    /// adds it to the list.
    /// </summary>
    public void ChooseDress(GameObject obj)
    {
        Param param = obj.GetComponent<Param>();
        if (param == null)
        {
            return;
        }
        RuleDressBase ruleDressBase = param.data as RuleDressBase;
        if (ruleDressBase == null)
        {
            return;
        }
        RuleDressBase chosenDress = this.ChooseDressList.FirstOrDefault((RuleDressBase c) => c.DressCode == ruleDressBase.DressCode);
        if (chosenDress != null)
        {
            if (this.mustTypes.Contains(ruleDressBase.DressType))
            {
                return;
            }
            obj.transform.FindChild("Selected").gameObject.SetActive(false);
            // This call passes false as the third argument, while the call that adds the clicked
            // dress passes true.
            CharaterHelper.ChangeDress(this.player, chosenDress.DressCode, false, true, false);
            this.ChooseDressList.Remove(chosenDress);
            return;
        }
        else
        {
            chosenDress = this.ChooseDressList.FirstOrDefault((RuleDressBase c) => c.DressType == ruleDressBase.DressType);
            if (chosenDress != null)
            {
                CharaterHelper.ChangeDress(this.player, chosenDress.DressCode, false, true, false);
                // The previous pick's cell is found through cells by its DressCode, so that dress
                // must have been shown in a built grid.
                if (this.cells[chosenDress.DressCode].FindChild("Selected") != null)
                {
                    this.cells[chosenDress.DressCode].FindChild("Selected").gameObject.SetActive(false);
                }
                this.ChooseDressList.Remove(chosenDress);
            }
            CharaterHelper.ChangeDress(this.player, ruleDressBase.DressCode, true, true, false);
            obj.transform.FindChild("Selected").gameObject.SetActive(true);
            this.ChooseDressList.Add(ruleDressBase);
            return;
        }
    }
}
