// Stand-in for NGUI's UIDragScrollView: the game only names the type (there is no dragging here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
