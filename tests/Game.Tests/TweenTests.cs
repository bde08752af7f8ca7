/*
 * Checks that a panel push and a button click finish only after their tweens have run, by stepping
 * the engine loop by hand. Boot loads the boot-scene managers, View builds a panel with a
 * CanvasGroup, a transition and a DoTween Panel, and Frames advances time.
 */
using System.Reflection;
using Game.Managers;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TweenTests
{
    /// <summary>
    /// Advances time in fixed 0.05 s steps. The 0.001 margin stops float drift from adding a step:
    /// for 0.3, t reaches about 0.25 after five steps, so six steps run, not seven.
    /// </summary>
    static void Frames(float seconds)
    {
        for (float t = 0f; t < seconds - 0.001f; t += 0.05f)
            EngineLoop.Step(0.05f);
    }

    // The boot scene's managers, the start-up chain left off.
    static void Boot()
    {
        // Runs before anything is instantiated, so each test starts from a fresh loop.
        EngineLoop.Reset();
        foreach (var root in new[] { "EventSystem", "AudioManager", "GameThreadManager" })
            Object.Instantiate(Resources.Load<GameObject>("Scenes/Boot/" + root));
        GameThreadManager.Instance.enabled = false;
    }

    static T View<T>(string name) where T : Transition
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<CanvasGroup>();
        var transition = go.AddComponent<T>();
        var panel = go.AddComponent<Panel>();
        panel.UiAnimationType = EUIAnimationType.DoTween;
        panel.UiTransition = transition;
        return transition;
    }

    [Fact]
    public void PushedPanelIsShownAfterItsTransitionAndThePreviousHidden()
    {
        Boot();
        var root = View<MenuRootTransition>("MenuRootPanel").GetComponent<Panel>();
        var standby = View<StandbyTransition>("StandbyPanel");
        // What the view's data sets: the slide and fade act on the panel itself.
        foreach (var (field, value) in new (string, object)[] { ("_rootTransform", standby.GetComponent<RectTransform>()), ("_rootCanvasGroup", standby.GetComponent<CanvasGroup>()) })
            typeof(StandbyTransition).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(standby, value);
        // Runs only after both private fields have been set by reflection.
        standby.Initialize();
        var panel = standby.GetComponent<Panel>();
        bool pushed = false;
        panel.OnPushComplete += () => pushed = true;
        var navigation = new UIPanelNavigationController();
        root.SetNavigationController(navigation);
        root.Show();
        Frames(0.1f);

        // At 0.3 s the panel must be partway through its slide, and by 0.5 s it must have landed
        // at x 0, be fully opaque and have raised OnPushComplete, with the root hidden and not
        // interactive.
        navigation.Push(panel);
        Frames(0.3f);
        Assert.False(pushed);
        Assert.InRange(panel.GetComponent<RectTransform>().anchoredPosition.x, 1f, 1999f);
        Frames(0.2f);
        Assert.True(pushed);
        Assert.Equal(1f, panel.CanvasGroup.alpha);
        Assert.Equal(0f, panel.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(0f, root.CanvasGroup.alpha);
        Assert.False(root.CanvasGroup.interactable);
    }

    [Fact]
    public void LiteButtonRaisesOnClickAfterItsBounce()
    {
        Boot();
        var events = EventSystem.current;
        var go = new GameObject("PlayButton", typeof(RectTransform));
        var button = go.AddComponent<Button>();
        var lite = go.AddComponent<LiteButton>();
        lite.ReactTime = -1f;
        bool clicked = false;
        lite.OnClick += () => clicked = true;

        // Raises the Unity click directly, with no pointer input needed.
        button.onClick.Invoke();
        // At 0.5 s the bounce is still running, with input blocked and scale off one. By 0.7 s it
        // has finished, OnClick has fired and the scale is restored.
        Frames(0.5f);
        Assert.False(clicked);
        Assert.False(events.enabled);
        Assert.NotEqual(Vector3.one, go.transform.localScale);
        Frames(0.2f);
        Assert.True(clicked);
        Assert.True(events.enabled);
        Assert.Equal(Vector3.one, go.transform.localScale);
    }
}
