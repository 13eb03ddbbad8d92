// Stand-in for the HOTween library's TweenDelegate: the callback type the game passes.
namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
