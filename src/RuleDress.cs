/*
 * Loads dress layout rules from the "Dress" text resource as XML and caches them on one lazily
 * created instance. GetInstance calls loadRule whenever the list is still null. Because empty
 * resource text leaves the list null, the next call tries the load again. loadRule turns each
 * child of the DressRule root into a RuleLoadDress holding its code, root path and "hind"/"fore"
 * part lists. GetRuleLoadDress then looks a rule up by code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RuleDress
{
    public List<RuleLoadDress> ruleLoadDress;
    private static RuleDress instance;
    private RuleDress()
    {
    }
    public void loadRule()
    {
        string xmlText = Resources.Load("Dress").ToString();
        if (!string.IsNullOrEmpty(xmlText))
        {
            // The list is created before parsing. Once the text is non-empty, the instance counts
            // as loaded even if no rules are found.
            ruleLoadDress = new List<RuleLoadDress>();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xmlText);

            System.Xml.XmlNodeList nodeList = doc.SelectSingleNode("DressRule").ChildNodes;
            // The cast in each foreach requires every child node it walks to be an XML element.
            foreach (System.Xml.XmlElement xe in nodeList)
            {
                RuleLoadDress ruleload = new RuleLoadDress();
                LoadDirDress hindload = new LoadDirDress();
                LoadDirDress foreload = new LoadDirDress();
                ruleload.DressCode = xe.GetAttribute("code");
                ruleload.DressRootPath = xe.GetAttribute("path");
                // Only children whose name attribute is "hind" or "fore" are kept. If the same
                // name appears twice, the later list replaces the earlier one.
                foreach (System.Xml.XmlElement _xe in xe.ChildNodes)
                {
                    if (_xe.GetAttribute("name") == "hind")
                    {
                        List<LoadDress> loadDress = new List<LoadDress>();
                        foreach (System.Xml.XmlElement __xe in _xe.ChildNodes)
                        {
                            LoadDress load = new LoadDress();
                            load.Path = __xe.GetAttribute("path");
                            load.Code = __xe.GetAttribute("code");
                            loadDress.Add(load);
                        }
                        hindload.Name = _xe.GetAttribute("name");
                        hindload.loadDress = loadDress;
                    }
                    else if (_xe.GetAttribute("name") == "fore")
                    {
                        List<LoadDress> loadDress = new List<LoadDress>();
                        foreach (System.Xml.XmlElement __xe in _xe.ChildNodes)
                        {
                            LoadDress load = new LoadDress();
                            load.Path = __xe.GetAttribute("path");
                            load.Code = __xe.GetAttribute("code");
                            loadDress.Add(load);
                        }
                        foreload.Name = _xe.GetAttribute("name");
                        foreload.loadDress = loadDress;
                    }
                }

                // A rule with no hind or fore child still gets a LoadDirDress, but its Name and
                // loadDress stay null.
                ruleload.loadHindDress = hindload;
                ruleload.loadForeDress = foreload;
                ruleLoadDress.Add(ruleload);
            }
        }
    }

    public RuleLoadDress GetRuleLoadDress(string dressCode)
    {
        if (dressCode != null && ruleLoadDress != null)
        {
            // Returns the first rule with a matching code, so a later duplicate code is never
            // found; no match returns null.
            return ruleLoadDress.FirstOrDefault(c => c.DressCode == dressCode);
        }
        return null;
    }

    public static RuleDress GetInstance()
    {
        if (instance == null)
        {
            instance = new RuleDress();
        }
        if (instance.ruleLoadDress == null)
        {
            instance.loadRule();
        }
        return instance;
    }
}
