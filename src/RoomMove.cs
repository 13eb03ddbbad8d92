using UnityEngine;

/// <summary>
/// Room movement switch of the house scene: flag is off while the house is being edited.
/// </summary>
public class RoomMove : MonoBehaviour
{
    public bool flag = true;
}
