// Stand-in for the HOTween library's ABSTweenPlugin: the base of the plugins that say how a property moves.
namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        // Called once with the property's value when the tween starts.
        internal abstract void Begin(object startValue);

        // The property's value when factor (0 to 1) of the duration has passed.
        internal abstract object ValueAt(float factor);
    }
}
