/*
 * Checks the easing helpers and the Truncate extension against values worked out by hand. The
 * assembly-wide attribute runs the test classes one at a time, since they share the static engine
 * state that each test resets.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InterpolatorTests
{
    [Fact]
    public void RangeMapEasesBetweenTheRanges()
    {
        // t = 5/10 = 0.5, squared to 0.25, then mapped to 100 + 0.25 * 100 = 125.
        Assert.Equal(125f, FloatInterpolator.RangeMap(5, 0, 10, 100, 200, FloatInterpolator.SmoothStart2), 3);
        // Each axis is mapped on its own with a cube: x gives 0.5 cubed * 100 = 12.5, y is at the
        // start and gives 0, and z is at the end and gives 100.
        Vector3 kMapped = VectorInterpolator.RangeMap(new Vector3(5, 0, 10), Vector3.zero, new Vector3(10, 10, 10), Vector3.zero, new Vector3(100, 100, 100), FloatInterpolator.EaseInCubic);
        Assert.Equal(12.5f, kMapped.x, 3);
        Assert.Equal(0f, kMapped.y, 3);
        Assert.Equal(100f, kMapped.z, 3);
    }

    [Fact]
    public void MixWeighsAndCrossfadeHandsOverToTheSecondCurve()
    {
        // The weight 0.25 goes to the second curve at t = 0.5: 0.75 * 0.5 + 0.25 * 0.25 = 0.4375.
        Assert.Equal(0.4375f, FloatInterpolator.Mix(FloatInterpolator.SmoothStart, FloatInterpolator.SmoothStart2, 0.25f, 0.5f), 4);
        // Crossfade weighs by t itself: 0.5 * 0.5 + 0.5 * 0.75 = 0.625. At t = 1, only the second
        // curve counts.
        Assert.Equal(0.625f, FloatInterpolator.Crossfade(FloatInterpolator.SmoothStart, FloatInterpolator.SmoothStop2, 0.5f), 4);
        Assert.Equal(1f, FloatInterpolator.Crossfade(FloatInterpolator.SmoothStart4, FloatInterpolator.EaseInQuintic, 1f), 4);
    }

    [Fact]
    public void SmoothStopCurvesMirrorSmoothStart()
    {
        FloatInterpolator.MyEasingFunction[] akStops = { FloatInterpolator.SmoothStop2, FloatInterpolator.SmoothStop3, FloatInterpolator.SmoothStop4, FloatInterpolator.SmoothStop5 };
        FloatInterpolator.MyEasingFunction[] akStarts = { FloatInterpolator.EaseInQuad, FloatInterpolator.EaseInCubic, FloatInterpolator.EaseInQuartic, FloatInterpolator.SmoothStart5 };
        for (int i = 0; i < akStops.Length; i++)
        {
            // Stop(t) = 1 - Start(1 - t), so SmoothStop2(0.7) = 1 - 0.09 = 0.91.
            Assert.Equal(1 - akStarts[i](0.3f), akStops[i](0.7f), 5);
            Assert.Equal(0f, akStops[i](0f), 5);
            Assert.Equal(1f, akStops[i](1f), 5);
        }
        Assert.Equal(0.75f, FloatInterpolator.SmoothStop2(0.5f), 5);
    }

    [Fact]
    public void TruncateCutsLongStringsOnly()
    {
        // The string is cut to the given length. The flag adds an ellipsis after the kept
        // characters, and a string within the length is returned unchanged.
        Assert.Equal("abc", "abcdef".Truncate(3));
        Assert.Equal("abc…", "abcdef".Truncate(3, true));
        Assert.Equal("ab", "ab".Truncate(3, true));
    }
}
