/*
 * Loads the build layout rules from the "Build" resource on the first GetInstance call and then
 * looks entries up by name. loadRule reads each element under the BuildRule root into a
 * RuleBuildDataBase. It takes the element's integer and "x,y,z" attributes, and its fore, hind,
 * attachment and attachmentTurn children fill the nested parts and the two position lists.
 * GetInstance calls loadRule whenever the list is still null, so a resource that comes back empty
 * leaves the list null and the load is tried again on the next call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Singleton holding the build layout rules parsed from the "Build" XML resource. Each entry maps
/// a build code (or "Farm_Obs_" + obstacle type) to where its parts sit; the resource describes
/// its format at its top.
/// </summary>
public class RuleBuildInfo
{
    /// <summary>
    /// Null until loadRule has parsed a non-empty resource; GetInstance uses this null to decide
    /// whether to load.
    /// </summary>
    public List<RuleBuildDataBase> ruleBuildDataBase;
    private static RuleBuildInfo instance;
    /// <summary>
    /// Private, so the only instance is the one GetInstance creates.
    /// </summary>
    private RuleBuildInfo()
    {
    }
    public void loadRule()
    {
        // ToString of the loaded asset supplies the XML text parsed below.
        string xml = Resources.Load("Build").ToString();
        if (!string.IsNullOrEmpty(xml))
        {
            // The list is replaced rather than appended to, so each loadRule call rebuilds it from
            // the resource.
            ruleBuildDataBase = new List<RuleBuildDataBase>();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);

            // Each build element of the BuildRule root is one entry, keyed by its name attribute.
            foreach (System.Xml.XmlNode node in doc.SelectSingleNode("BuildRule").ChildNodes)
            {
                // Comments, whitespace and other non-element nodes have no attributes to read and
                // are skipped.
                System.Xml.XmlElement xe = node as System.Xml.XmlElement;
                if (xe == null)
                {
                    continue;
                }
                RuleBuildDataBase rule = new RuleBuildDataBase();
                rule.name = xe.GetAttribute("name");
                rule.assistBoxNumberX = GetInt(xe, "assistBoxNumberX");
                rule.assistBoxNumberY = GetInt(xe, "assistBoxNumberY");
                rule.ChangeLocalPosition = GetVector3(xe, "ChangeLocalPosition");
                rule.AttachmentBuildV3 = GetVector3(xe, "AttachmentBuildV3");
                rule.qipaoPosition = GetVector3(xe, "qipaoPosition");
                rule.AttachmentBuild = new List<Vector3>();
                rule.AttachmentBuildTurn = new List<Vector3>();
                // fore and hind stay as newly constructed when the entry has no such child, and
                // are attached either way; a second fore or hind child overwrites the first.
                RuleBuildFore fore = new RuleBuildFore();
                RuleBuildHind hind = new RuleBuildHind();
                foreach (System.Xml.XmlNode _node in xe.ChildNodes)
                {
                    // Only element children matter; text and comment nodes are skipped here too.
                    System.Xml.XmlElement _xe = _node as System.Xml.XmlElement;
                    if (_xe == null)
                    {
                        continue;
                    }
                    if (_xe.Name == "fore")
                    {
                        fore.buildPosition = GetVector3(_xe, "buildPosition");
                        fore.MCPosition = GetVector3(_xe, "MCPosition");
                    }
                    else if (_xe.Name == "hind")
                    {
                        hind.buildPosition = GetVector3(_xe, "buildPosition");
                        hind.MCPosition = GetVector3(_xe, "MCPosition");
                        hind.ChangehindLocalPosition = GetVector3(_xe, "ChangehindLocalPosition");
                    }
                    else if (_xe.Name == "attachment")
                    {
                        // Each attachment child adds one position, kept in document order;
                        // attachmentTurn positions go to their own list.
                        rule.AttachmentBuild.Add(GetVector3(_xe, "position"));
                    }
                    else if (_xe.Name == "attachmentTurn")
                    {
                        rule.AttachmentBuildTurn.Add(GetVector3(_xe, "position"));
                    }
                }
                rule.ruleBuildFore = fore;
                rule.ruleBuildHind = hind;
                ruleBuildDataBase.Add(rule);
            }
        }
    }

    /// <summary>
    /// A missing attribute reads as 0.
    /// </summary>
    private int GetInt(System.Xml.XmlElement xe, string attribute)
    {
        string value = xe.GetAttribute(attribute);
        // Invariant culture makes "12" parse the same under every device locale; a value that is
        // not an integer makes int.Parse throw a FormatException, which leaves loadRule.
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads "x,y,z"; a missing attribute reads as Vector3.zero.
    /// </summary>
    private Vector3 GetVector3(System.Xml.XmlElement xe, string attribute)
    {
        string value = xe.GetAttribute(attribute);
        if (string.IsNullOrEmpty(value))
        {
            return Vector3.zero;
        }
        // Example: "1.5,0,-2" splits into three parts and gives (1.5, 0, -2), with the dot read as
        // the decimal point under every locale; parts after the third are ignored.
        string[] xyz = value.Split(',');
        return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture),
            float.Parse(xyz[1], CultureInfo.InvariantCulture),
            float.Parse(xyz[2], CultureInfo.InvariantCulture));
    }

    public RuleBuildDataBase GetRuleLoadBuild(string name)
    {
        if (name != null)
        {
            // Exact, case-sensitive match on name; when names repeat, only the first entry is ever
            // returned, and no match gives null.
            return ruleBuildDataBase.FirstOrDefault(c => c.name == name);
        }
        return null;
    }

    public static RuleBuildInfo GetInstance()
    {
        if (instance == null)
        {
            // Created on the first call only; later calls reuse the same object.
            instance = new RuleBuildInfo();
        }
        // Checked on every call, not only at creation, so a load that left the list null is
        // retried.
        if (instance.ruleBuildDataBase == null)
        {
            instance.loadRule();
        }
        return instance;
    }
}
