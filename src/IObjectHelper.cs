/*
 * Abstract contract for finding components on a GameObject or its children, assets loaded by
 * resource name, and scene objects by name; subclasses supply every lookup.
 */
using UnityEngine;
using System.Xml.Serialization;

public abstract class IObjectHelper 
{
    public abstract T ComponentFind<T>(GameObject o) where T : UnityEngine.Component;
    public abstract T ComponentFindInChildren<T>(GameObject o) where T : UnityEngine.Component;

    public abstract T[] ComponentsFindInChildren<T>(GameObject o) where T : UnityEngine.Component;

    public abstract T ResourcesFind<T>(string name) where T : UnityEngine.Object;

    public abstract T[] ResourcesFindAll<T>(string name) where T : UnityEngine.Object;

    public abstract GameObject GameObjectFind(string name);
}
