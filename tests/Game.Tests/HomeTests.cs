/*
 * Drives the home scene through the simulated player. The tests cover the start-up animation,
 * voice-over, module log and sprite and texture preloading, then what each button does. OpenHome
 * waits one second so the buttons have reached full scale before a test taps them. Results are
 * read from the player's log, UnlockManager state, and which popups exist under Canvas.
 */
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    GameObject Button(string name)
    {
        return GameObject.Find("Canvas/GameUI/" + name);
    }

    void OpenHome()
    {
        UnityPlayer.StartScene(MySceneManager.HomeScene);
        UnityPlayer.Run(1f);
    }

    [Fact]
    public void HomeShowsTheLogoThenItsButtonsAndPreloadsItsAssets()
    {
        UnityPlayer.StartScene(MySceneManager.HomeScene);
        // Right after loading, the start button doesn't exist yet; it appears within the first
        // second.
        Assert.Null(Button(GameUIManager.HomeStartStr));
        Vector3 light = GameObject.Find("bglight").transform.position;

        UnityPlayer.Run(1f);
        foreach (string name in new[] { "Btn_Start", "Btn_Shop", "Btn_Rateus", "Btn_Policy", "Btn_MoreGame" })
        {
            Assert.Equal(Vector3.one, Button(name).transform.localScale);
        }
        Assert.True(IsPlaying(SoundConfig.Vo_breakfast_food_recipe));
        Assert.True(Logged("EnterModule: food1.0_home (interstitial asked)"));
        Assert.True(BasePageManager.cacheSprite.ContainsKey("home/bg"));
        Assert.True(BasePageManager.cacheTexture2D.ContainsKey("home/title.png"));
        Assert.True(Logged("=> PreLoadComplete"));
        // The background light has moved left since the scene started.
        Assert.True(GameObject.Find("bglight").transform.position.x < light.x);

        // The logo is still animating after the first second, so its scale has changed a quarter
        // second later.
        Vector3 logo = GameObject.Find("Canvas/logo").transform.localScale;
        UnityPlayer.Run(0.25f);
        Assert.NotEqual(logo, GameObject.Find("Canvas/logo").transform.localScale);
    }

    [Fact]
    public void StartPlaysItsParticlesThenLoadsTheChooseScene()
    {
        OpenHome();
        Player.Tap(Button(GameUIManager.HomeStartStr));
        Assert.True(Button(GameUIManager.HomeStartStr).transform.Find("Start(Clone)").GetComponent<Particle2DSystem>().isPlaying);

        // The scene is still home at 1.3 s and is the choose scene by 1.6 s, which bounds the
        // delay after the particles start.
        UnityPlayer.Run(1.3f);
        Assert.Equal(MySceneManager.HomeScene, ActiveScene);
        UnityPlayer.Run(0.3f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
    }

    [Fact]
    public void StartTappedWhileTheLogoShrinksToNothingStillOpensTheChooseScene()
    {
        OpenHome();
        UnityPlayer.Run(0.3f);
        // About 1.3 s in, the logo's scale is close to zero; a tap at that moment must still lead
        // to the choose scene.
        Assert.True(GameObject.Find("Canvas/logo").transform.localScale.x < 1e-4f);
        Player.Tap(Button(GameUIManager.HomeStartStr));
        UnityPlayer.Run(2f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
    }

    [Fact]
    public void PolicyOpensThePolicyAddress()
    {
        OpenHome();
        Player.Tap(Button(GameUIManager.HomePolicyStr));
        // Opening an address is checked through the log line the player writes.
        Assert.True(Logged("OpenURL: https://www.policy-site.example/privacy/"));
    }

    [Fact]
    public void EscapeOpensOneExitPopupWhoseNoClosesItAndYesQuits()
    {
        OpenHome();
        UnityPlayer.KeyDown(KeyCode.Escape);
        UnityPlayer.Run(0.5f);
        GameObject popup = GameObject.Find("Canvas/ExitLayer(Clone)");
        // A second Escape while the popup is open must not add another one.
        UnityPlayer.KeyDown(KeyCode.Escape);
        UnityPlayer.Frame();
        Assert.Single(GameObject.Find("Canvas").GetComponentsInChildren<ExitPopUp>());

        Player.Tap(popup.transform.Find("root/btnNo").gameObject);
        UnityPlayer.Run(0.5f);
        // Unity's overloaded == treats a destroyed object as null, so the stored reference shows
        // that the popup was destroyed.
        Assert.True(popup == null);

        UnityPlayer.KeyDown(KeyCode.Escape);
        UnityPlayer.Run(0.5f);
        // The first popup is gone, so the new one is reached by its path.
        Player.Tap("Canvas/ExitLayer(Clone)/root/btnYes");
        Assert.True(UnityPlayer.quitRequested);
    }

    [Fact]
    public void RateUsSavesTheRatingAndAsksTheStoreToRate()
    {
        OpenHome();
        Player.Tap(Button(GameUIManager.HomeRateStr));
        UnityPlayer.Run(0.5f);
        Player.Tap("Canvas/RateusLayer(Clone)/root/btnRateus");
        UnityPlayer.Run(0.5f);

        Assert.True(UnlockManager.instance.GetRateused());
        Assert.True(Logged("Rate us"));
        Assert.Null(GameObject.Find("Canvas/RateusLayer(Clone)"));
    }

    [Fact]
    public void RateUsWhyAsksToConfirmAndNoResetsTheCompletedLevels()
    {
        // One completed level is saved first, so the No answer has a count to reset to zero.
        UnlockManager.instance.SaveLvCompleteCount();
        OpenHome();
        Player.Tap(Button(GameUIManager.HomeRateStr));
        UnityPlayer.Run(0.5f);
        Player.Tap("Canvas/RateusLayer(Clone)/root/btnWhy");
        UnityPlayer.Run(0.5f);
        Assert.Equal("Your suggestion and comments will be taken into consideration for our next app.", GameObject.Find("Canvas/PopupLayer(Clone)/root/txtInfo").GetComponent<UnityEngine.UI.Text>().text);

        Player.Tap("Canvas/PopupLayer(Clone)/root/btnNo");
        UnityPlayer.Run(0.5f);
        // No clears both the completed-level count and the rating flag, and closes the popup.
        Assert.Equal(0, UnlockManager.instance.GetLvCompleteCount());
        Assert.False(UnlockManager.instance.GetRateused());
        Assert.Null(GameObject.Find("Canvas/PopupLayer(Clone)"));
    }
}
