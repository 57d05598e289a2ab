/*
 * Checks the game UI buttons built by Scenes.NewGameUI: show and hide messages, the click message
 * each button sends, a half-second gate on repeated clicks, Next sliding out and back, Home
 * routing, the Serve handler and the menu button's bounce. xUnit builds a new instance of the
 * class for each test, so the constructor sets up a fresh UI scene every time. It also adds a
 * listener for each click message that records its name in m_clicks, in the order the messages
 * arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameUITests : GameTest
{
    readonly List<string> m_clicks = new List<string>();
    GameUIManager m_ui;

    public GameUITests()
    {
        UnityPlayer.RegisterScene("UI", () =>
        {
            Scenes.NewCamera();
            m_ui = Scenes.NewGameUI(Scenes.NewCanvas(), GameUIManager.NextStr, GameUIManager.ResetStr, GameUIManager.EatStr,
                GameUIManager.EatAgainStr, GameUIManager.StartStr, GameUIManager.MenuStr, GameUIManager.HomeStr, GameUIManager.ServeStr);
        });
        UnityPlayer.StartScene("UI");
        UnityPlayer.Frame();
        // Home and Serve get no listener here; their tests check the scene change and the onServe
        // handler instead.
        foreach (string e in new[] { "NEXT", "RESET", "EAT", "EATAGAIN", "START", "MENU" })
        {
            string name = "EVENT_CLICK_" + e + "_BTN";
            Messenger.AddListener(name, () => m_clicks.Add(name));
        }
    }

    GameObject Button(string name)
    {
        return m_ui.transform.Find(name).gameObject;
    }

    void Click(string name)
    {
        Player.Tap(Button(name));
        // Waiting 0.6 units, longer than the half-second click gate, lets consecutive Click calls
        // each count.
        UnityPlayer.Run(0.6f);
    }

    [Fact]
    public void ButtonsSendTheirClickMessagesAndShowOrHideOnMessages()
    {
        foreach (string e in new[] { "RESET", "EAT", "EATAGAIN", "START", "MENU" })
        {
            Messenger.DispatchEvent("EVENT_SHOW_" + e + "_BTN");
        }
        UnityPlayer.Run(0.5f);
        // Btn_Next is clicked without a show message, so it starts visible.
        foreach (string name in new[] { "Btn_Reset", "Btn_Eat", "Btn_EatAgain", "Btn_Play", "Btn_Menu", "Btn_Next" })
        {
            Click(name);
        }
        Assert.Equal(new[] { "EVENT_CLICK_RESET_BTN", "EVENT_CLICK_EAT_BTN", "EVENT_CLICK_EATAGAIN_BTN", "EVENT_CLICK_START_BTN", "EVENT_CLICK_MENU_BTN", "EVENT_CLICK_NEXT_BTN" }, m_clicks);

        Messenger.DispatchEvent("EVENT_HIDE_RESET_BTN");
        UnityPlayer.Run(0.5f);
        Assert.False(Button("Btn_Reset").activeSelf);
    }

    [Fact]
    public void ASecondClickWithinHalfASecondIsIgnored()
    {
        Messenger.DispatchEvent("EVENT_SHOW_RESET_BTN");
        UnityPlayer.Run(0.5f);
        // Taps at 0, 0.3 and 0.6: the second is ignored and the third counts, giving 2. So the
        // half second is measured from the last accepted click, not from the last tap.
        Player.Tap(Button("Btn_Reset"));
        UnityPlayer.Run(0.3f);
        Player.Tap(Button("Btn_Reset"));
        UnityPlayer.Run(0.3f);
        Player.Tap(Button("Btn_Reset"));
        Assert.Equal(2, m_clicks.Count);
    }

    [Fact]
    public void NextSlidesOutAndBackAndIsGatedByTheEnableMessages()
    {
        Vector3 home = Button("Btn_Next").transform.position;
        // While Next is disabled a click sends nothing; once enabled, the click is sent and the
        // button ends 2 units right of where it started.
        Messenger.DispatchEvent(GameUIManager.EVENT_DISABLE_NEXT);
        Click("Btn_Next");
        Assert.Empty(m_clicks);

        Messenger.DispatchEvent(GameUIManager.EVENT_ENABLE_NEXT);
        Click("Btn_Next");
        UnityPlayer.Run(0.5f);
        Assert.Equal(new[] { "EVENT_CLICK_NEXT_BTN" }, m_clicks);
        Assert.Equal(home.x + 2, Button("Btn_Next").transform.position.x, 3);

        Messenger.DispatchEvent(GameUIManager.EVENT_HIDE_NEXT_BTN);
        // Hiding takes effect within 1.1 units; showing again returns the button exactly to its
        // start.
        UnityPlayer.Run(1.1f);
        Assert.False(Button("Btn_Next").activeSelf);
        Messenger.DispatchEvent(GameUIManager.EVENT_SHOW_NEXT_BTN);
        UnityPlayer.Run(1.1f);
        Assert.Equal(home, Button("Btn_Next").transform.position);
    }

    [Theory]
    [InlineData(true, MySceneManager.ChooseScene, 1)]
    [InlineData(false, MySceneManager.HomeScene, 0)]
    public void HomeCountsACompletedLevelAndReturnsToTheChooseSceneUnlessTheMapIsOff(bool map, string scene, int completed)
    {
        // The target scene is registered with a bare root object so the Home button has a scene to
        // switch to.
        UnityPlayer.RegisterScene(scene, () => new GameObject("next root"));
        // With the map on, Home counts a completed level and goes to the choose scene; with it
        // off, it goes to the home scene and counts nothing.
        m_ui.m_btnHomeMap = map;
        Messenger.DispatchEvent(GameUIManager.EVENT_SHOW_HOME_BTN);
        UnityPlayer.Run(0.5f);
        Click("Btn_Home");
        UnityPlayer.Run(0.5f);
        Assert.Equal(completed, UnlockManager.instance.GetLvCompleteCount());
        Assert.Equal(scene, ActiveScene);
    }

    [Fact]
    public void ServeCallsItsHandler()
    {
        GameObject served = null;
        // The handler receives the Serve button's own object.
        m_ui.onServe = go => served = go;
        Button("Btn_Serve").SetActive(true);
        Click("Btn_Serve");
        Assert.Equal(Button("Btn_Serve"), served);
    }

    [Fact]
    public void TheMenuButtonBouncesWithTheWinParticles()
    {
        Messenger.DispatchEvent(GameUIManager.EVENT_SHOW_MENU_BTN);
        UnityPlayer.Run(0.5f);
        // The jump shrinks the menu button below scale 1 and plays a Win particle effect under the
        // UI. After 1.5 more units the scale is back to one and the effect has been destroyed.
        Messenger.DispatchEvent(GameUIManager.EVENT_JUMP_MENU_BTN);
        UnityPlayer.Run(0.1f);
        Assert.True(Button("Btn_Menu").transform.localScale.x < 1f);
        Particle2DSystem win = m_ui.transform.Find("Win(Clone)").GetComponent<Particle2DSystem>();
        Assert.True(win.isPlaying);

        UnityPlayer.Run(1.5f);
        Assert.Equal(Vector3.one, Button("Btn_Menu").transform.localScale);
        Assert.True(win == null);
    }
}
