/*
 * Tests the gouzishesuo hook on a rope of y scale 70: Extend grows it to 700 and back, Retract
 * mid-growth reverses at once and blocks Extend, and idle swings stay within 90 degrees.
 */
using UnityEngine;
using Xunit;

public class GouzishesuoTests : EngineTest
{
    gouzishesuo Hook()
    {
        GameObject rope = Make("rope");
        rope.transform.localScale = new Vector3(1, 70, 1);
        gouzishesuo hook = Add<gouzishesuo>("hook");
        hook.targetObject = rope;
        return hook;
    }

    [Fact]
    public void ExtendGrowsTo700ThenShrinksBackTo70()
    {
        gouzishesuo hook = Hook();
        hook.Extend();
        // The counts fit 8 scale a frame: 70 + 78 × 8 = 694 is still short of 700, and the 79th
        // frame reaches 702.
        Frames(78);
        Assert.True(hook.isExtending);
        Frames(1);
        Assert.True(hook.targetObject.transform.localScale.y >= 700);
        Assert.True(hook.isRetracting);
        Frames(90);
        Assert.False(hook.isRetracting);
        Assert.True(hook.targetObject.transform.localScale.y <= 70);
    }

    [Fact]
    public void RetractDuringExtensionStartsTheReturnAndExtendWaits()
    {
        gouzishesuo hook = Hook();
        hook.Extend();
        Frames(10);
        hook.Retract();
        hook.Extend();
        Assert.False(hook.isExtending);
        Frames(2);
        // At that step, 70 + 10 × 8 = 150, and two frames of 8 back give 134.
        Assert.Equal(134, hook.targetObject.transform.localScale.y);
    }

    [Fact]
    public void IdleItSwingsWithin90Degrees()
    {
        gouzishesuo hook = Hook();
        for (int i = 0; i < 200; i++)
        {
            Frames(1);
            float z = hook.transform.eulerAngles.z;
            // eulerAngles wraps into 0 to 360, so a swing to the negative side reads 270 or more.
            Assert.True(z <= 90.01f || z >= 269.99f, z.ToString());
        }
    }
}
