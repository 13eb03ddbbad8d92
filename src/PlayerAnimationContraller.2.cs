using UnityEngine;

/// <summary>
/// Holds the animation timer. PlayerMove resets it to zero when a walk ends.
/// </summary>
public class PlayerAnimationContraller : MonoBehaviour
{
    public float animaTime;
}
