// A small replacement of the outside RandomFromDistribution code that Stone.cs calls, written from
// its callers: a normal draw kept inside a range, and a draw whose density slopes toward one end.
// Both sample through UnityEngine.Random.
using UnityEngine;

public static class RandomFromDistribution
{
    /// <summary>
    /// The end of the range that a sloped draw favours.
    /// </summary>
    public enum Direction_e
    {
        Left,
        Right
    }

    /// <summary>
    /// The share of a normal draw that falls inside the range, e.g. _999 is 99.9 %.
    /// </summary>
    public enum ConfidenceLevel_e
    {
        _60,
        _80,
        _90,
        _95,
        _98,
        _99,
        _999
    }

    /// <summary>
    /// Normal draw centred in [min, max]. The spread puts the given share of draws inside the
    /// range; the rest are drawn again, so the result always lies within it.
    /// </summary>
    public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidenceLevel)
    {
        if (max < min)
        {
            float swap = min;
            min = max;
            max = swap;
        }
        if (min == max)
        {
            return min;
        }

        float mean = (min + max) / 2;
        // The half width of the range is z standard deviations.
        float sigma = (max - min) / 2 / ZScore(confidenceLevel);
        while (true)
        {
            float value = mean + sigma * StandardNormal();
            if (value >= min && value <= max)
            {
                return value;
            }
        }
    }

    /// <summary>
    /// Draw from [min, max] whose density falls off exponentially from the named end:
    /// density ~ e^(-skew * t) with t the distance from that end as a share of the range. With
    /// skew 10 about 63 % of the draws lie in the first tenth and 99 % in the first half; skew 0 or
    /// less is uniform.
    /// </summary>
    public static float RandomRangeSlope(float min, float max, float skew, Direction_e direction)
    {
        float u = Random.Range(0.0f, 1.0f);
        float t;
        if (skew <= 0)
        {
            t = u;
        }
        else
        {
            // Inverse of the truncated exponential's distribution function; u = 1 gives t = 1.
            t = (float)(-System.Math.Log(1 - u * (1 - System.Math.Exp(-skew))) / skew);
        }
        t = Mathf.Clamp01(t);
        if (direction == Direction_e.Right)
        {
            t = 1 - t;
        }
        return min + (max - min) * t;
    }

    /// <summary>
    /// Two-sided z-score: the share of a standard normal draw within +-z is the level.
    /// </summary>
    private static float ZScore(ConfidenceLevel_e confidenceLevel)
    {
        switch (confidenceLevel)
        {
            case ConfidenceLevel_e._60:
                return 0.8416f;
            case ConfidenceLevel_e._80:
                return 1.2816f;
            case ConfidenceLevel_e._90:
                return 1.6449f;
            case ConfidenceLevel_e._95:
                return 1.9600f;
            case ConfidenceLevel_e._98:
                return 2.3263f;
            case ConfidenceLevel_e._99:
                return 2.5758f;
            default:
                return 3.2905f;
        }
    }

    /// <summary>
    /// Box-Muller transform on two uniform draws.
    /// </summary>
    private static float StandardNormal()
    {
        float u1 = Random.Range(0.0f, 1.0f);
        // Range includes both ends; the logarithm needs u1 above zero.
        while (u1 <= 1e-7f)
        {
            u1 = Random.Range(0.0f, 1.0f);
        }
        float u2 = Random.Range(0.0f, 1.0f);
        return (float)(System.Math.Sqrt(-2.0 * System.Math.Log(u1)) * System.Math.Cos(2.0 * System.Math.PI * u2));
    }
}
