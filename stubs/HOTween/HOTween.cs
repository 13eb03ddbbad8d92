// Stand-in for the HOTween library's HOTween class: starts tweens and kills them. The tweens run on the frame
// clock in the Update of a hidden HOTween object, made when first needed and made again once destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        static HOTween runner;

        readonly List<Tweener> tweens = new List<Tweener>();

        // Tweens target's named property over duration seconds, as parms say.
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            if (runner == null)
            {
                GameObject go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<HOTween>();
            }
            runner.tweens.Add(tweener);
            return tweener;
        }

        // Stops every tween without its OnComplete; answers how many were stopped.
        public static int Kill()
        {
            if (runner == null)
                return 0;
            int count = runner.tweens.Count;
            runner.tweens.Clear();
            return count;
        }

        public static int Kill(Tweener tweener)
        {
            return runner != null && runner.tweens.Remove(tweener) ? 1 : 0;
        }

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (!tweens.Contains(tweener))
                    continue;
                // A tween whose target is destroyed is killed.
                if (tweener.TargetDestroyed)
                {
                    tweens.Remove(tweener);
                    continue;
                }
                if (tweener.Step(Time.deltaTime))
                    continue;
                tweens.Remove(tweener);
                tweener.Complete();
            }
        }
    }
}
