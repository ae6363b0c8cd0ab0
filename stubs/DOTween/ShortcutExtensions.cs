// Stand-in for DG.Tweening's Transform shortcuts (DOScale, DOMove…, DOPath) and path enums (DOTween library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D, TopDown2D }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return a + (b - a) * k;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localScale,
                k => target.localScale = Lerp(from, endValue, k)));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = target.position,
                k => target.position = Lerp(from, endValue, k)));
        }

        // The single-axis moves change only their axis, keeping the others as they are now.
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, endValue, duration, false, 0);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, endValue, duration, false, 1);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, endValue, duration, true, 0);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, endValue, duration, true, 1);
        }

        static Tweener Axis(Transform target, float endValue, float duration, bool local, int axis)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration,
                () =>
                {
                    Vector3 p = local ? target.localPosition : target.position;
                    from = axis == 0 ? p.x : p.y;
                },
                k =>
                {
                    Vector3 p = local ? target.localPosition : target.position;
                    if (axis == 0)
                        p.x = from + (endValue - from) * k;
                    else
                        p.y = from + (endValue - from) * k;
                    if (local)
                        target.localPosition = p;
                    else
                        target.position = p;
                }));
        }

        // Moves along the target's position followed by the waypoints, at an even speed along the
        // line (CatmullRom: the curve through them, `resolution` pieces per segment).
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // This stub ignores pathMode and gizmoColor. In DOTween, the mode matters when the
            // tween is set to look ahead along the path, and the colour draws the path gizmo in
            // the editor.
            List<Vector3> line = null;
            float[] lengths = null;
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                var wps = new List<Vector3> { target.position };
                foreach (Vector3 wp in path)
                {
                    if (wp != wps[wps.Count - 1]) // a repeated point would make the curve loop back
                        wps.Add(wp);
                }
                line = pathType == PathType.CatmullRom ? CatmullRom(wps, Math.Max(1, resolution)) : wps;
                lengths = new float[line.Count];
                for (int i = 1; i < line.Count; i++)
                    lengths[i] = lengths[i - 1] + (line[i] - line[i - 1]).magnitude;
            }, k => target.position = PointAt(line, lengths, k)));
        }

        static List<Vector3> CatmullRom(List<Vector3> p, int resolution)
        {
            var line = new List<Vector3> { p[0] };
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution, t2 = t * t, t3 = t2 * t;
                    line.Add((p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2
                        + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f);
                }
            }
            return line;
        }

        static Vector3 PointAt(List<Vector3> line, float[] lengths, float k)
        {
            float total = lengths[lengths.Length - 1];
            if (line.Count == 1 || total <= 0f)
                return line[line.Count - 1];
            float d = Math.Clamp(k, 0f, 1f) * total;
            int i = 1;
            while (i < line.Count - 1 && lengths[i] < d)
                i++;
            float seg = lengths[i] - lengths[i - 1];
            return seg <= 0f ? line[i] : Lerp(line[i - 1], line[i], (d - lengths[i - 1]) / seg);
        }
    }
}
