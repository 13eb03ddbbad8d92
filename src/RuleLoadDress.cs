using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One outfit layout entry as built by RuleDress.loadRule from the Dress XML.
/// </summary>
public class RuleLoadDress
{
    public RuleLoadDress()
    {
    }
    /// <summary>
    /// 装扮编码
    /// </summary>
    public string DressCode { get; set; }
    /// <summary>
    /// 路径
    /// </summary>
    public string DressRootPath { get; set; }
    /// <summary>
    /// 后视装扮
    /// </summary>
    public LoadDirDress loadHindDress { get; set; }
    /// <summary>
    /// 前视装扮
    /// </summary>
    public LoadDirDress loadForeDress { get; set; }

}

/// <summary>
/// One view direction ("hind" or "fore") with its ordered list of part files.
/// </summary>
public class LoadDirDress
{
    public LoadDirDress()
    {
    }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 装扮集合
    /// </summary>
    public List<LoadDress> loadDress { get; set; }
}

/// <summary>
/// One part file: a resource path with its part code.
/// </summary>
public class LoadDress
{
    public LoadDress()
    {
    }
    /// <summary>
    /// 路径
    /// </summary>
    public string Path { get; set; }
    /// <summary>
    /// 装扮码
    /// </summary>
    public string Code { get; set; }
}
