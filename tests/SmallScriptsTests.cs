/*
 * Runs each component for a few frames and checks its effect on the transform: a fixed offset from
 * the grandparent, scaling by screen width, a random right-angle yaw, and a turn about a fixed
 * pivot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// UIFollowOffset, UIScaleAdapter, RandomOrientation and PivotRotator.
public class SmallScriptsTests : EngineTest
{
    [Fact]
    public void UIFollowOffsetKeepsItsOffsetFromTheGrandparent()
    {
        GameObject top = Make("top");
        top.transform.position = new Vector3(1, 2, 3);
        GameObject mid = Make("mid", top);
        UIFollowOffset follow = Add<UIFollowOffset>("label", mid);
        follow.offsetX = 4;
        follow.offsetY = 5;
        follow.offsetZ = 6;
        Frames(1);
        // Only the parent moves, and the label still follows the grandparent at (1,2,3). It
        // therefore ends at (1+4, 2+5, 3+6).
        mid.transform.position = new Vector3(7, 7, 7);
        Frames(1);
        Assert.Equal(new Vector3(5, 7, 9), follow.transform.position);
    }

    [Fact]
    public void UIScaleAdapterScalesBy1920Over2280()
    {
        // The factor 1920/2280 applies to both position and scale. Position x 228 becomes 192, y
        // 114 becomes 96, and scale x 2 becomes about 1.684.
        Screen.width = 1920;
        GameObject ui = new GameObject("ui", typeof(RectTransform));
        RectTransform rect = (RectTransform)ui.transform;
        rect.anchoredPosition = new Vector2(228, 114);
        rect.localScale = new Vector3(2, 1, 1);
        ui.AddComponent<UIScaleAdapter>();
        Frames(1);
        Assert.Equal(192, rect.anchoredPosition.x, 3);
        Assert.Equal(96, rect.anchoredPosition.y, 3);
        Assert.Equal(2 * 1920 / 2280f, rect.localScale.x, 5);
        Assert.Equal(1920 / 2280f, rect.localScale.y, 5);
    }

    [Fact]
    public void RandomOrientationGivesARightAngleYawOnly()
    {
        SortedSet<double> yaws = new SortedSet<double>();
        for (int i = 0; i < 12; i++)
        {
            GameObject g = Make("piece");
            g.transform.eulerAngles = new Vector3(10, 20, 30);
            g.AddComponent<RandomOrientation>();
            Frames(1);
            Vector3 e = g.transform.eulerAngles;
            // Pitch and roll must both round to 0 mod 360. Across twelve pieces, the yaws are
            // expected to cover exactly 0, 90, 180 and 270.
            Assert.Equal(0, Math.Round(e.x) % 360 + Math.Round(e.z) % 360);
            yaws.Add(Math.Round(e.y) % 360);
        }
        Assert.Equal(new double[] { 0, 90, 180, 270 }, yaws);
    }

    [Fact]
    public void PivotRotatorTurns0Point3DegreesAFrame()
    {
        Vector3 pivot = new Vector3(0, -353, 680);
        GameObject g = Make("wheel");
        g.transform.position = new Vector3(0, 0, 680);
        g.AddComponent<PivotRotator>();
        Frames(10);
        // Ten frames at 0.3 degrees make 3 degrees about z around the pivot 353 below. The offset
        // (0,353,0) is rotated by 3 degrees, and the z angle reads 3.
        Vector3 want = pivot + Quaternion.AngleAxis(3, new Vector3(0, 0, 1)) * new Vector3(0, 353, 0);
        Assert.True((g.transform.position - want).magnitude < 1e-2f);
        Assert.Equal(3, g.transform.eulerAngles.z, 3);
    }
}
