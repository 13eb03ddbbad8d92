// Stand-in for NGUI's SpringPanel: only its OnFinished delegate type is used (the centring happens at once).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
}
