// Stand-in for NGUI's UIGrid: on Start, and on the next frame after it is enabled again, lays its active children
// out in a row cellWidth apart (or, arranged vertically, in a column cellHeight apart downwards), calls onReposition
// and disables itself.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            Vector3 pos = children[i].localPosition;
            children[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(i * cellWidth, 0f, pos.z)
                : new Vector3(0f, -i * cellHeight, pos.z);
        }
        if (onReposition != null)
            onReposition();
    }

    // The index-th child that the grid lays out (active children in order), or null.
    public Transform GetChild(int index)
    {
        List<Transform> children = GetChildList();
        return index < children.Count ? children[index] : null;
    }

    List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                children.Add(child);
        }
        return children;
    }
}
