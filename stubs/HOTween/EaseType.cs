// Stand-in for the HOTween library's EaseType: the game only eases linearly.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
    }
}
