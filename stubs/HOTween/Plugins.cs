// Stand-in for HOTween's plug-ins (outside tween library): a Vector3 path, walked linearly between its points.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public abstract class ABSTweenPlugin
    {
        internal EaseType ease;
    }

    // The tween starts at the property's current value and passes through each point, at even speed.
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] points;
        /// <summary>
        /// The path type is kept but never read, so a Curved path is still walked in straight
        /// segments here, unlike HOTween, which draws a Catmull-Rom curve through the points.
        /// </summary>
        public PathType pathType { get; }

        public PlugVector3Path(Vector3[] p_path, EaseType p_easeType, PathType p_pathType)
        {
            points = p_path ?? new Vector3[0];
            ease = p_easeType;
            pathType = p_pathType;
        }

        internal Vector3 At(Vector3 start, float e, bool end)
        {
            var all = new List<Vector3> { start };
            all.AddRange(points);
            if (end || all.Count == 1) return all[all.Count - 1];
            float total = 0f;
            for (int i = 1; i < all.Count; i++) total += Vector3.Distance(all[i - 1], all[i]);
            if (total <= 0f) return all[all.Count - 1];
            float want = e * total;
            for (int i = 1; i < all.Count; i++)
            {
                float seg = Vector3.Distance(all[i - 1], all[i]);
                if (want <= seg || i == all.Count - 1)
                {
                    float f = seg <= 0f ? 1f : want / seg;
                    var a = all[i - 1]; var b = all[i];
                    return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
                }
                want -= seg;
            }
            return all[all.Count - 1];
        }
    }
}
