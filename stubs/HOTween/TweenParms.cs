// Stand-in for the HOTween library's TweenParms: what a tween moves and the callbacks it calls.
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal string propName;
        internal ABSTweenPlugin plugin;
        internal EaseType easeType;
        internal TweenDelegate.TweenCallbackWParms onUpdate;
        internal object[] onUpdateParms;
        internal TweenDelegate.TweenCallbackWParms onComplete;
        internal object[] onCompleteParms;

        /// <summary>
        /// A second call replaces the first property, unlike HOTween, where each Prop call adds one
        /// more property to tween.
        /// </summary>
        public TweenParms Prop(string p_propName, ABSTweenPlugin p_plugin)
        {
            propName = p_propName;
            plugin = p_plugin;
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onUpdate = p_function;
            onUpdateParms = p_funcParms;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onComplete = p_function;
            onCompleteParms = p_funcParms;
            return this;
        }
    }
}
