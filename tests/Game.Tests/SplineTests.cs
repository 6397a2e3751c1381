/*
 * Checks that resampling three evenly spaced points on the x axis into five points keeps both ends
 * and spaces the output evenly.
 */
using System.Collections.Generic;
using Moonlit.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplineTests
{
    [Fact]
    public void ResampledLineKeepsItsEndsAndSpacing()
    {
        var line = new List<Vector2> { new Vector2(0, 0), new Vector2(5, 0), new Vector2(10, 0) };
        var points = CubicSpline.Interpolate(line, 5);
        Assert.Equal(5, points.Count);
        for (int i = 0; i < 5; i++)
        {
            // The ends are 0 and 10 with five points, so the step is 10 / 4 = 2.5, giving x values
            // 0, 2.5, 5, 7.5 and 10.
            Assert.Equal(2.5f * i, points[i].x, 3);
            Assert.Equal(0f, points[i].y, 3);
        }
    }
}
