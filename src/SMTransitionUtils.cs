/*
 * Maps a time within a transition window to 0–1 progress, optionally eased, and turns fractional
 * or absolute sizes into clamped integer pixel sizes.
 */
using System;
using UnityEngine;

public class SMTransitionUtils
{
    public static float SmoothProgress(float startOffset, float duration, float time)
	{
        return Mathf.SmoothStep(0f, 1f, Progress(startOffset, duration, time));
    }

    public static float Progress(float startOffset, float duration, float time)
    {
        var normalized = time - startOffset;
        var clamped = Mathf.Clamp(normalized, 0f, duration);
        return clamped / duration;
    }

    public static int ToAbsoluteSize(float value, int maxSize)
    {
        // Values up to 1 count as fractions, so 0.5 of 200 gives 100 and exactly 1 gives the full
        // 200, while 300 is clamped to 200.
        if (value <= 1f)
        {
            value = maxSize * value;
        }
        return (int)Mathf.Clamp(Mathf.Floor(value), 0f, maxSize);
    }
}
