// Stand-in for NGUI's NGUITools: the helpers the game calls to add, collide and destroy UI objects.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab (named as Instantiate names it) under parent, at the parent's origin, scale one, parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Attach(parent, Object.Instantiate(prefab));
    }

    // A new empty object under parent.
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        return Attach(parent, new GameObject());
    }

    static GameObject Attach(GameObject parent, GameObject go)
    {
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // A box collider the size of the object's widget.
    public static void AddWidgetCollider(GameObject go)
    {
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        if (box == null)
            box = go.AddComponent<BoxCollider2D>();
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
            box.size = widget.localSize;
    }

    // Destroys obj at the end of the frame; an object leaves its parent at once.
    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;
        GameObject go = obj as GameObject;
        if (go != null)
            go.transform.parent = null;
        Object.Destroy(obj);
    }
}
