/*
 * Checks CameraOrbit turning around a player at z 5. Right after each turn the camera has the new
 * yaw and sits 5 units from the player along it; five frames later it has swung back to yaw 0 at
 * the origin; after Freeze a turn stays.
 */
using System;
using UnityEngine;
using Xunit;

public class CameraOrbitTests : EngineTest
{
    [Fact]
    public void TurnsAroundPlayerAndSwingsBackUnlessFrozen()
    {
        Vector3 player = new Vector3(0, 0, 5);
        Make("player").transform.position = player;
        CameraOrbit orbit = Add<CameraOrbit>("rig");
        orbit.orbitCamera = Add<Camera>("camera");
        Transform cam = orbit.orbitCamera.transform;
        // Two left turns give 340 and one right turn gives 10, so each turn is 10 degrees and the
        // swing back resets the angle between cases.
        foreach ((Action turn, float yaw) in new (Action, float)[] { (() => { orbit.RotateLeft(); orbit.RotateLeft(); }, 340), (orbit.RotateRight, 10) })
        {
            turn();
            Assert.Equal(yaw, cam.eulerAngles.y, 3);
            Assert.True((cam.position - player - Quaternion.Euler(new Vector3(0, yaw, 0)) * new Vector3(0, 0, -5)).magnitude < 1e-3f);
            Frames(5);
            Assert.Equal(0, cam.eulerAngles.y);
            Assert.Equal(0, cam.position.magnitude);
        }
        orbit.Freeze();
        orbit.RotateRight();
        Frames(5);
        Assert.Equal(10, cam.eulerAngles.y, 3);
    }
}
