/*
 * Starts the game against Backend.Lobby and checks that the menu opens on the lobby tab (tag 4).
 * The top panel must show the profile the lobby returned, with currencies 500 and 50.
 */
using System.Threading;
using Game.UI;
using UnityEngine;
using Xunit;

[Collection("Backend")]
public class StartTests
{
    [Fact]
    public void TheStartOpensTheMenuOnTheLobbyTabWithTheLobbysProfile()
    {
        EngineLoop.Reset();
        Backend.Lobby.Start();
        Program.Start();
        // Waits up to 1000 frames of 0.02 s until the lobby panel is fully visible.
        for (var i = 0; i < 1000 && !(UIMenuController.Instance != null && UIMenuController.Instance.LobbyPanel != null
            && UIMenuController.Instance.LobbyPanel.CanvasGroup.alpha == 1f); i++)
        {
            EngineLoop.Step(0.02f);
            Thread.Sleep(5);
        }
        Assert.Equal(4, UIMenuController.Instance.MenuTabBar.SelectedItem.Tag);
        var screen = Device.Run("screen");
        Assert.Contains("[TopPanel]\n  \"Player\"\n  \"0\"", screen);
        Assert.Contains("\"500\"", screen);
        Assert.Contains("\"50\"", screen);
    }
}
