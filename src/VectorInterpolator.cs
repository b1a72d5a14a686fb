/*
 * Remaps a Vector3 by running FloatInterpolator.RangeMap on each axis with the same easing curve.
 */
using UnityEngine;

/// <summary>
/// Interpolator for 3-dimensional vector state values
/// </summary>
public class VectorInterpolator
{
    #region Range
    // -------------------------------------------------------------------
    public static Vector3 RangeMap(Vector3 p_fValue, Vector3 p_fInStart, Vector3 p_fInEnd, Vector3 p_fOutStart, Vector3 p_fOutEnd, FloatInterpolator.MyEasingFunction p_EasingFunction)
    {
        // Each axis is mapped on its own. For example, (5, 0, 10) with input 0..10, output 0..100
        // and SmoothStart gives (50, 0, 100).
        Vector3 kResult = Vector3.zero;
        kResult.x = FloatInterpolator.RangeMap(p_fValue.x, p_fInStart.x, p_fInEnd.x, p_fOutStart.x, p_fOutEnd.x, p_EasingFunction);
        kResult.y = FloatInterpolator.RangeMap(p_fValue.y, p_fInStart.y, p_fInEnd.y, p_fOutStart.y, p_fOutEnd.y, p_EasingFunction);
        kResult.z = FloatInterpolator.RangeMap(p_fValue.z, p_fInStart.z, p_fInEnd.z, p_fOutStart.z, p_fOutEnd.z, p_EasingFunction);
        return kResult;
    }
    #endregion
}
