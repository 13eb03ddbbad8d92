/*
 * A single lazily created instance that passes component, scene-object and resource lookups
 * straight to the Unity API, so callers use one helper object instead of calling GameObject and
 * Resources directly. It keeps no state besides the instance, and each method returns exactly what
 * Unity returns.
 */
using UnityEngine;

public class GameObjecter : IObjectHelper
{
    /// <summary>
    /// 游戏物体辅助类实例
    /// </summary>
    private static GameObjecter instance;

    /// <summary>
    /// 构造函数
    /// </summary>
    private GameObjecter()
    {
    }
    /// <summary>
    /// 查找物体组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <param name="o"></param>
    /// <returns></returns>
    public override T ComponentFind<T>(GameObject o)
    {
        // Returns null when o has no component of type T; o itself must not be null, or the call
        // throws.
        return o.GetComponent<T>();
    }

    /// <summary>
    /// 查找物体和其所有子物体的组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <param name="o"></param>
    /// <returns></returns>
    public override T ComponentFindInChildren<T>(GameObject o)
    {
        // Unity checks o first and then its children, and by default skips inactive objects.
        return o.GetComponentInChildren<T>();
    }

    /// <summary>
    /// 查找物体和其所有子物体的组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <param name="o"></param>
    /// <returns></returns>
    public override T[] ComponentsFindInChildren<T>(GameObject o)
    {
        return o.GetComponentsInChildren<T>();
    }

    /// <summary>
    /// 查找资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    public override T ResourcesFind<T>(string name)
    {
        // The as cast yields null when nothing exists at name or the loaded asset is not a T, so
        // callers must check the result.
        return Resources.Load(name, typeof(T)) as T;
    }

    /// <summary>
    /// 查找资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <returns></returns>
    public override T[] ResourcesFindAll<T>(string name)
    {
        return Resources.LoadAll<T>(name);
    }

    /// <summary>
    /// 查找游戏物体，根据物体名字
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public override GameObject GameObjectFind(string name)
    {
        return GameObject.Find(name);
    }


    /// <summary>
    /// 获取游戏物体的单例
    /// </summary>
    /// <returns></returns>
    public static GameObjecter GetInstance()
    {
        // Built on the first call and reused afterwards; the private constructor means no other
        // code can create a second instance.
        if (instance == null)
        {
            instance = new GameObjecter();
        }

        return instance;
    }

}
