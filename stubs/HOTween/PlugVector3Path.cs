// Stand-in for the HOTween library's PlugVector3Path: moves a Vector3 property from its value at the start along
// straight lines through the given points, at an even speed.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] points;
        Vector3[] path;
        float[] reached;

        public PlugVector3Path(Vector3[] p_path)
        {
            points = p_path;
        }

        internal override void Begin(object startValue)
        {
            path = new Vector3[points.Length + 1];
            path[0] = (Vector3)startValue;
            points.CopyTo(path, 1);
            // reached[i]: the distance along the path at point i.
            reached = new float[path.Length];
            for (int i = 1; i < path.Length; i++)
            {
                Vector3 d = path[i] - path[i - 1];
                reached[i] = reached[i - 1] + (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            }
        }

        internal override object ValueAt(float factor)
        {
            float distance = factor * reached[reached.Length - 1];
            for (int i = 1; i < path.Length; i++)
            {
                if (distance <= reached[i])
                {
                    float length = reached[i] - reached[i - 1];
                    float t = length > 0f ? (distance - reached[i - 1]) / length : 1f;
                    return path[i - 1] + (path[i] - path[i - 1]) * t;
                }
            }
            return path[path.Length - 1];
        }
    }
}
