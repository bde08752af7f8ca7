/*
 * Starts a match with a 40 s room lifetime through MatchTests.Play and waits one more second. It
 * then drives touch input and ability effects on the local ball. Turning relies on the MultiTouch
 * control mode that the first test asserts.
 */
using System;
using System.Linq;
using Game.Level;
using Game.Match;
using Game.User;
using Lean;
using UnityEngine;
using Xunit;

// The match's controls and effects, on the local ball of a match started from the menu's Play.
[Collection("Backend")]
public class GameplayTests
{
    static LevelController Play()
    {
        var level = MatchTests.Play("40");
        Device.Run("wait 1");
        return level;
    }

    [Fact]
    public void TwoFingersDraggedRightTurnTheBallRight()
    {
        var ball = Play().LocalPlayer;
        Assert.Equal((int)EControlsMode.MultiTouch, LocalData.Instance.ControlsCode);
        // Two fingers start at x 700 and 1200 on row 540. Each one moves 5 px right per frame for
        // 30 frames (150 px in all) while its Age grows by 1/60 s per frame.
        var fingers = new[] { 700f, 1200f }.Select((x, i) => new LeanFinger { Index = i, StartScreenPosition = new Vector2(x, 540), LastScreenPosition = new Vector2(x, 540), ScreenPosition = new Vector2(x, 540) }).ToArray();
        var angle = ball.TargetYAngle;
        // touchCount is set to 2 while the fingers are down so that the two-finger control sees
        // both touches, and it is set back to 0 before they are released.
        Input.touchCount = 2;
        Array.ForEach(fingers, f => LeanTouch.OnFingerDown(f));
        for (var i = 0; i < 30; i++)
        {
            foreach (var f in fingers)
            {
                LeanTouch.OnFingerSet(f);
                f.LastScreenPosition = f.ScreenPosition;
                f.ScreenPosition += new Vector2(5, 0);
                f.Age += 1 / 60f;
            }
            Device.Run("wait 0.016");
        }
        Input.touchCount = 0;
        Array.ForEach(fingers, f => LeanTouch.OnFingerUp(f));
        Assert.True(ball.TargetYAngle > angle, ball.TargetYAngle + " after " + angle);
    }

    [Fact]
    public void ATeleportEndingWhileTheLastOnesArrivalEffectShowsLeavesNoEffectBehind()
    {
        var level = Play();
        var ball = level.LocalPlayer;
        var vfx = level.BuffSettings.GetVfx((int)EAbilityVfx.Teleport);
        // The teleport effect is played and stopped twice, 0.5 s apart, and then 3 s pass. No
        // active child whose name starts with "Teleport" may remain.
        for (var i = 0; i < 2; i++)
        {
            vfx.PlayOn(ball);
            vfx.Stop();
            Device.Run("wait 0.5");
        }
        Device.Run("wait 3");
        Assert.DoesNotContain(ball.visualContainer.transform.Cast<Transform>(), c => c.name.StartsWith("Teleport") && c.gameObject.activeSelf);
    }
}
