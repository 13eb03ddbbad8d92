// Stand-in for NGUI's UITextList: keeps the lines added and shows them, one a line, in its textLabel if it has one.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;

    readonly List<string> mLines = new List<string>();

    public void Add(string text)
    {
        mLines.Add(text);
        Show();
    }

    public void Clear()
    {
        mLines.Clear();
        Show();
    }

    void Show()
    {
        if (textLabel != null)
            textLabel.text = string.Join("\n", mLines);
    }
}
