// Stand-in for NGUI's UIButton: runs its onClick handlers when clicked; normalSprite shows on the button's sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}
