/*
 * Covers launch and scene management. The tests cover the launch scene's clip and its switch to
 * home at five seconds, and MySceneManager replacing scenes at once, after a delay or through a
 * transition. They also cover pushed scenes, the no-ads loading path and the order of Messenger
 * dispatch. EmptyScene registers a scene that holds only a "name root" object, so a test checks
 * whether a scene is loaded by finding that object.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    static void EmptyScene(string name)
    {
        UnityPlayer.RegisterScene(name, () => new GameObject(name + " root"));
    }

    [Fact]
    public void LaunchPlaysItsClipThenLoadsHomeFiveSecondsLater()
    {
        EmptyScene("0_1_HomeScene");
        UnityPlayer.StartScene("LaunchScene");
        // At 4.9 s the launch scene is still active and its clip plays; at 5.1 s home has replaced
        // it and the clip has stopped.
        UnityPlayer.Run(4.9f);
        Assert.True(IsPlaying("BG Music/Launch"));
        Assert.Equal("LaunchScene", ActiveScene);

        UnityPlayer.Run(0.2f);
        Assert.Equal("0_1_HomeScene", ActiveScene);
        Assert.False(IsPlaying("BG Music/Launch"));
    }

    [Fact]
    public void ScenesAreReplacedAtOnceAfterADelayAndThroughTheTransition()
    {
        EmptyScene("A");
        EmptyScene("B");
        EmptyScene("C");
        MySceneManager.Instance.ReplaceScene("A");
        UnityPlayer.Frame();
        Assert.Equal("A", ActiveScene);

        // With a 1 s delay the scene is still A at 0.9 s and is B at 1.1 s, and A's objects are
        // gone.
        MySceneManager.Instance.ReplaceScene("B", 1f);
        UnityPlayer.Run(0.9f);
        Assert.Equal("A", ActiveScene);
        UnityPlayer.Run(0.2f);
        Assert.Equal("B", ActiveScene);
        Assert.Null(GameObject.Find("A root"));

        // With the transition, two frames in, the fading overlay shows over B. By 0.3 s C is
        // loaded and the overlay is removed, while the manager object remains.
        MySceneManager.Instance.ReplaceScene("C", 0, true);
        UnityPlayer.RunFrames(2);
        SpriteRenderer fade = GameObject.Find("TransitionScene/bg").GetComponent<SpriteRenderer>();
        Assert.NotNull(GameObject.Find("B root"));
        Assert.True(fade.color.a > 0f);
        UnityPlayer.Run(0.3f);
        Assert.Equal("C", ActiveScene);
        Assert.Null(GameObject.Find("TransitionScene"));
        Assert.NotNull(GameObject.Find("[MySceneManager]"));
    }

    [Fact]
    public void PushedSceneStaysBesideTheCurrentOneUntilUnloaded()
    {
        EmptyScene("A");
        EmptyScene("Popup");
        UnityPlayer.StartScene("A");
        MySceneManager.Instance.PushScene("Popup", 0.5f);
        UnityPlayer.Run(0.6f);
        Assert.NotNull(GameObject.Find("A root"));
        Assert.NotNull(GameObject.Find("Popup root"));

        MySceneManager.Instance.UnloadScene("Popup");
        UnityPlayer.Frame();
        Assert.Null(GameObject.Find("Popup root"));
        Assert.NotNull(GameObject.Find("A root"));
    }

    [Fact]
    public void ReplacingWithoutAdsShowsTheLoadingLoadsTheSceneAndRemovesItself()
    {
        EmptyScene("A");
        UnityPlayer.StartScene("A");
        MySceneManager.Instance.replaceSceneNoAds("B");
        // B is registered only after the call, and it still loads because the load runs on a later
        // frame.
        UnityPlayer.RegisterScene("B", () => new GameObject("B root"));
        UnityPlayer.Frame();
        Assert.True(GameObject.Find("LoadingScene(Clone)/Loading").activeSelf);

        UnityPlayer.Run(1f);
        Assert.Equal("B", ActiveScene);
        Assert.Null(GameObject.Find("LoadingScene(Clone)"));
        // After one second the loading scene has removed itself, and the scene change has been
        // logged.
        Assert.True(Logged("Event: scene B"));
    }

    [Fact]
    public void MessengerDispatchesToTheListenersItHadWhenTheEventWasSent()
    {
        List<string> calls = new List<string>();
        System.Action second = () => calls.Add("second");
        System.Action first = null;
        // During the first dispatch, first removes itself and adds second.
        first = () =>
        {
            calls.Add("first");
            Messenger.RemoveListener("step", first);
            Messenger.AddListener("step", second);
        };
        // Removing a listener that isn't registered must not throw.
        Messenger.RemoveListener("step", second);
        Messenger.AddListener("step", first);

        Messenger.DispatchEvent("step");
        Messenger.DispatchEvent("step");
        Messenger.RemoveListener("step", second);
        Messenger.DispatchEvent("step");

        // Each dispatch uses the listeners present when it was sent. The first dispatch runs only
        // first, the second runs second, and the third runs nothing after second is removed, which
        // gives [first, second].
        Assert.Equal(new[] { "first", "second" }, calls);
    }
}
