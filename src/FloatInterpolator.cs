/*
 * Static easing curves over a normalised time, usually 0 to 1, plus helpers that remap a value
 * through a curve or blend two curves. Each curve takes and returns a plain float, so VideoSizer
 * and VectorInterpolator can pass any of them as a MyEasingFunction.
 */
using UnityEngine;
/// <summary>
/// Interpolator for single float state values
/// </summary>
public class FloatInterpolator
{
    #region Range
    // -------------------------------------------------------------------
    public delegate float MyEasingFunction(float p_fTime);
    /// <summary>
    /// Normalises the value into the input range, eases it, then scales it into the output range.
    /// Value 5 in 0..10 gives 0.5, SmoothStart2 makes that 0.25, and an output range of 100..200
    /// gives 125. Equal input bounds divide by zero.
    /// </summary>
    public static float RangeMap(float p_fValue, float p_fInStart, float p_fInEnd, float p_fOutStart, float p_fOutEnd, MyEasingFunction p_EasingFunction)
    {
        float fResult = 0.0f;
        fResult = (p_fValue - p_fInStart);
        fResult = fResult / (p_fInEnd - p_fInStart);
        fResult = p_EasingFunction(fResult);
        fResult *= (p_fOutEnd - p_fOutStart);
        fResult += p_fOutStart;
        return fResult;
    }
    #endregion
    #region Blend
    /// <summary>
    /// With weight 0 this gives the first curve only, and with weight 1 it gives the second.
    /// </summary>
    public static float Mix(MyEasingFunction p_EasingFunction1, MyEasingFunction p_EasingFunction2, float p_fBlendWeight, float p_fTime)
    {
        return (1.0f - p_fBlendWeight) * p_EasingFunction1(p_fTime) + p_fBlendWeight * p_EasingFunction2(p_fTime);
    }
    /// <summary>
    /// Uses the time itself as the blend weight, so the result moves from the first curve at 0 to
    /// the second curve at 1.
    /// </summary>
    public static float Crossfade(MyEasingFunction p_EasingFunction1, MyEasingFunction p_EasingFunction2, float p_fTime)
    {
        return (1.0f - p_fTime) * p_EasingFunction1(p_fTime) + p_fTime * p_EasingFunction2(p_fTime);
    }
	#endregion
    // -------------------------------------------------------------------
    #region Smooth-Start
    public static float SmoothStart(float p_fTime)
    {
        // Linear: the input is returned unchanged.
        return p_fTime;
    }

    public static float SmoothStart2(float p_fTime)
    {
        return p_fTime * p_fTime;
    }

    public static float SmoothStart3(float p_fTime)
    {
        return p_fTime * p_fTime * p_fTime;
    }

    public static float SmoothStart4(float p_fTime)
    {
        return p_fTime * p_fTime * p_fTime * p_fTime;
    }

    public static float SmoothStart5(float p_fTime)
    {
        return p_fTime * p_fTime * p_fTime * p_fTime * p_fTime;
    }
    #endregion
    // -------------------------------------------------------------------
    #region Ease in
    public static float EaseInQuad(float p_fTime)
    {
        // The ease-in functions are aliases for the matching SmoothStart powers.
        return SmoothStart2(p_fTime);
    }

    public static float EaseInCubic(float p_fTime)
    {
        return SmoothStart3(p_fTime);
    }

    public static float EaseInQuartic(float p_fTime)
    {
        return SmoothStart4(p_fTime);
    }

    public static float EaseInQuintic(float p_fTime)
    {
        return SmoothStart5(p_fTime);
    }
    #endregion
    #region Smooth-Stop
    /// <summary>
    /// Each SmoothStop mirrors a SmoothStart as 1 - (1 - t)^n. At t = 0.5, SmoothStop2 gives 1 -
    /// 0.25 = 0.75.
    /// </summary>
    public static float SmoothStop2(float p_fTime)
    {
        float fTime = 1.0f - p_fTime;
        return 1.0f - fTime * fTime;
    }

    public static float SmoothStop3(float p_fTime)
    {
        float fTime = 1.0f - p_fTime;
        return 1.0f - fTime * fTime * fTime;
    }

    public static float SmoothStop4(float p_fTime)
    {
        // Squaring (1 - t) and then squaring that result gives (1 - t)^4.
        float fTime = (1.0f - p_fTime) * (1.0f - p_fTime);
        return 1.0f - fTime * fTime;
    }

    public static float SmoothStop5(float p_fTime)
    {
        float fTime = 1.0f - p_fTime;
        float fTime2 = fTime * fTime;
        // (1 - t)^2 · (1 - t)^2 · (1 - t) gives (1 - t)^5.
        return 1.0f - fTime2 * fTime2 * fTime;
    }
	#endregion
}
