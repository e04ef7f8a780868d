using UnityEngine;

namespace TalviVan.gloriousliberty
{
    /// <summary>
    /// Bezier paths for flying symbols: the curve that the control points pull, from the first
    /// point to the last.
    /// </summary>
    public static class Bezier
    {
        /// <summary>
        /// The curve of the control points, sampled at precision steps between each two of them
        /// (4 points at precision 10 give 31 positions, both ends included).
        /// </summary>
        public static Vector3[] CreatPath(Vector3[] points, int precision)
        {
            int steps = precision * (points.Length - 1);
            var path = new Vector3[steps + 1];
            var work = new Vector3[points.Length];
            for (int s = 0; s <= steps; s++)
            {
                float t = (float)s / steps;
                points.CopyTo(work, 0);
                // De Casteljau: blend neighbours until one point is left.
                for (int n = points.Length - 1; n > 0; n--)
                {
                    for (int i = 0; i < n; i++)
                    {
                        work[i] = Vector3.Lerp(work[i], work[i + 1], t);
                    }
                }
                path[s] = work[0];
            }
            return path;
        }
    }
}
