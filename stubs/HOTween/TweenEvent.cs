// Stand-in for the HOTween library's TweenEvent: what a callback is told: the tween and the parameters given
// with the callback.
namespace Holoville.HOTween
{
    public class TweenEvent
    {
        internal TweenEvent(Tweener tween, object[] parms)
        {
            this.tween = tween;
            this.parms = parms;
        }

        public Tweener tween { get; }

        public object[] parms { get; }
    }
}
