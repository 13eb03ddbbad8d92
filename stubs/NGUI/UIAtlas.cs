// Stand-in for NGUI's UIAtlas: the game only names the type (the atlases are not here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
