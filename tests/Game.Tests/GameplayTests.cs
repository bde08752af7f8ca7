using System;
using System.Linq;
using Game.Level;
using Game.Managers;
using Game.Match;
using Game.User;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The match's controls and effects, on the local ball of a match started from the menu's Play.
[Collection("Backend")]
public class GameplayTests
{
    static void Until(Func<bool> done)
    {
        for (var t = 0f; t < 15 && !done(); t += 0.1f)
            Device.Run("wait 0.1");
        Assert.True(done());
    }

    static LevelController Play()
    {
        Environment.SetEnvironmentVariable("ARENA_LIFETIME", "40");
        EngineLoop.Reset();
        Backend.Lobby.Start();
        Backend.Arena.Start();
        Program.Start();
        SceneManager.Register("Menu", () => { });
        Until(() => GameThreadManager.Instance.IsGameFsmInited && GameThreadManager.Instance.CurrentState == "MenuScene" && LocalData.Instance.LeftHandAbility != "");
        NetworkClientManager.Instance.AuthorizeOnMasterServer();
        Until(() => !LocalData.Instance.Tutor.justReg);
        SceneManager.Register("Menu", () => Array.ForEach(new[] { "EventSystem", "LeanTouch", "UIMenuController" },
            root => Object.Instantiate(Resources.Load<GameObject>("Scenes/Menu/" + root)).name = root));
        SceneManager.LoadScene("Menu");
        Device.Run("wait 0.5");
        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        Until(() => GMatch.Instance.levelController != null && GMatch.Instance.levelController.LocalPlayer != null);
        Device.Run("wait 1");
        return GMatch.Instance.levelController;
    }

    [Fact]
    public void TwoFingersDraggedRightTurnTheBallRight()
    {
        var ball = Play().LocalPlayer;
        Assert.Equal((int)EControlsMode.MultiTouch, LocalData.Instance.ControlsCode);
        var fingers = new[] { 700f, 1200f }.Select((x, i) => new LeanFinger { Index = i, StartScreenPosition = new Vector2(x, 540), LastScreenPosition = new Vector2(x, 540), ScreenPosition = new Vector2(x, 540) }).ToArray();
        var angle = ball.TargetYAngle;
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
