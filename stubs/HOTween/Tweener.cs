// Stand-in for the HOTween library's Tweener: one running tween of a target's property.
using System.Reflection;

namespace Holoville.HOTween
{
    public class Tweener
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        readonly PropertyInfo property;
        float elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            // Only public writable properties are found, so a public field throws here, unlike
            // HOTween, which tweens public fields too.
            property = target.GetType().GetProperty(parms.propName, BindingFlags.Instance | BindingFlags.Public);
            if (property == null || !property.CanWrite)
                throw new System.ArgumentException(target.GetType().Name + " has no property " + parms.propName);
            parms.plugin.Begin(property.GetValue(target));
        }

        public void Kill()
        {
            HOTween.Kill(this);
        }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object && (UnityEngine.Object)target == null; }
        }

        // Moves the property on by dt seconds and calls OnUpdate; false once the tween has reached its end.
        internal bool Step(float dt)
        {
            elapsed += dt;
            // The ease in parms is never applied: the motion stays linear, unlike HOTween, which
            // shapes it by the ease.
            float factor = duration > 0f && elapsed < duration ? elapsed / duration : 1f;
            property.SetValue(target, parms.plugin.ValueAt(factor));
            if (parms.onUpdate != null)
                parms.onUpdate(new TweenEvent(this, parms.onUpdateParms));
            return factor < 1f;
        }

        internal void Complete()
        {
            if (parms.onComplete != null)
                parms.onComplete(new TweenEvent(this, parms.onCompleteParms));
        }
    }
}
