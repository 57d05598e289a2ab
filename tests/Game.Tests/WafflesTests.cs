/*
 * Drives the waffles scene step by step with simulated input and simulated time, and checks what
 * each step does. Each step test calls OpenAt to jump straight to its step, then alternates Player
 * taps, drags and holds with UnityPlayer.Run waits, because its asserts depend on animations
 * finishing in between. It then checks active objects, sprite urls, bowl contents, menu ticks and
 * slider values. Small helpers shorten common checks: Drag, Foods, Url, Switch and Bite. Some
 * steps need a maker number, which OpenAt writes into the step before it begins.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WafflesTests : DishTest
{
    public WafflesTests() : base(MySceneManager.WafflesScene)
    {
    }

    /// <summary>
    /// Skips the intro by watching the video and hiding step 0, then begins step n. A maker above
    /// zero is written by reflection into the public SelectMakerNum field of the step component's
    /// concrete type before Begin, so the step starts with it. A maker of zero or less leaves the
    /// field untouched. If that type has no such public field, GetField returns null and SetValue
    /// throws.
    /// </summary>
    GameObject OpenAt(int n, int maker = 0)
    {
        Open();
        WatchVideo();
        Step(0).SetActive(false);
        StepBase step = Step(n).GetComponent<StepBase>();
        if (maker > 0)
        {
            step.GetType().GetField("SelectMakerNum").SetValue(step, maker);
        }
        return Begin(n).gameObject;
    }

    /// <summary>
    /// A full drag is a hold at the target point followed by a release.
    /// </summary>
    static void Drag(GameObject tool, Vector3 to)
    {
        Hold(tool, to);
        Player.Release();
    }

    [Fact]
    public void TheSceneStartsBehindItsLockWithTheRecipeAndOpensOnAWatchedVideo()
    {
        Open();
        Assert.True(Step(0).activeSelf);
        Assert.True(GameData.instance.isShowAd);
        Assert.True(Find("Canvas/GameUI/Btn_Home").activeSelf && Find("Canvas/GameUI/Btn_Menu").activeSelf);
        // The recipe menu is expected to list ten ingredients.
        Assert.Equal(10, Find("Canvas").transform.Find("MenuLayer/ingredientsGroup").childCount);
        Image screenLock = Find("Canvas/ScreenLock").GetComponent<Image>();
        Assert.True(screenLock.enabled);

        WatchVideo();
        Assert.False(screenLock.enabled);
        // Waits 43 seconds before Play is tapped.
        UnityPlayer.Run(43f);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(1f);
        Assert.True(Step(1).activeSelf);
    }

    /// <summary>
    /// Reduces each food url to its file name by cutting everything up to the last '/'. For
    /// example, "a/b/bowl_egg.png" becomes "bowl_egg.png", and a url with no '/' is kept whole
    /// because LastIndexOf gives -1.
    /// </summary>
    static string[] Foods(int step, string holder)
    {
        return Item(step, holder).GetComponent<Container>().GetFoodURL().ConvertAll(url => url.Substring(url.LastIndexOf('/') + 1)).ToArray();
    }

    [Fact]
    public void Step1CracksBothEggsSpoonsTheSugarAndGoesOn()
    {
        OpenAt(1);
        foreach (string egg in new[] { "Egg1", "Egg2" })
        {
            // Each egg is dragged to the rim, given 0.6 s to settle, tapped to crack, and given 4
            // s to pour.
            Drag(Item(1, egg), new Vector3(0, -1.5f, 0));
            UnityPlayer.Run(0.6f);
            Player.Tap(Item(1, egg));
            UnityPlayer.Run(4f);
        }
        Assert.True(Ticked(MenuLayer.eggx2));
        // Step 1 is still active after both eggs, because the sugar is still to come.
        Assert.True(Step(1).activeSelf);
        Drag(Item(1, "Spoon"), new Vector3(0.6f, -1.5f, 0));
        UnityPlayer.Run(8f);
        Assert.True(Ticked(MenuLayer.sugar10g));
        Assert.True(Step(2).activeSelf);
        // Step 2 has no Next here; it opens on its own, and its bowl already holds both eggs and
        // the sugar.
        Assert.Equal(new[] { "bowl_egg.png", "bowl_egg.png", "bowl_sugar.png" }, Foods(2, "Bowl"));
    }

    [Fact]
    public void Step2SpoonsTheFlourIntoTheSieveAndTwoShakesSiftItIntoTheBowl()
    {
        OpenAt(2);
        Player.Tap(Item(2, "sieve"));
        Drag(Item(2, "Spoon"), new Vector3(0.6f, 1, 0));
        UnityPlayer.Run(7f);
        // The spooned flour lands in the sieve, not the bowl, until the sieve is shaken.
        Assert.Equal(new[] { "bowl_flour.png" }, Foods(2, "sieve"));
        Assert.Empty(Foods(2, "Bowl"));
        Player.Tap(Item(2, "sieve"));
        Player.Tap(Item(2, "sieve"));
        UnityPlayer.Run(4f);
        Assert.Equal(new[] { "bowl_flour.png" }, Foods(2, "Bowl"));
        Player.Tap(Item(2, "sieve"));
        UnityPlayer.Run(5f);
        Assert.Null(Step(2).transform.Find("sieve"));
        Assert.True(Ticked(MenuLayer.flour300g));
        Next();
        Assert.True(Step(3).activeSelf);
        // Step 3's bowl is expected to hold two flour entries, while step 2's bowl showed one.
        Assert.Equal(new[] { "bowl_flour.png", "bowl_flour.png" }, Foods(3, "Bowl"));
    }

    [Fact]
    public void Step3ShakesTheSaltPoursTheWaterAndTapsTheButterInFourTimes()
    {
        OpenAt(3);
        Drag(Item(3, "Salt"), new Vector3(0, -2, 0));
        Drag(Item(3, "Kettle"), new Vector3(-0.7f, -1.8f, 0));
        GameObject butter = Item(3, "Butter");
        Drag(butter, new Vector3(0, -1.5f, 0));
        UnityPlayer.Run(0.6f);
        // Each round of two taps moves the butter sprite one frame on, from butter2 to butter5.
        for (int i = 2; i <= 5; i++)
        {
            Player.Tap(butter);
            Player.Tap(butter);
            Assert.Equal("4Waffles_cut/2-4/butter" + i + ".png", butter.GetComponent<DynamicAsset>().url);
            UnityPlayer.Run(1f);
        }
        UnityPlayer.Run(6f);
        // A destroyed Unity object compares equal to null through UnityEngine.Object's equality
        // operator, so this checks that the butter was destroyed.
        Assert.True(butter == null);
        Assert.True(Ticked(MenuLayer.salt10g) && Ticked(MenuLayer.water300ml) && Ticked(MenuLayer.butter40g));
        // Butter entries are expected interleaved with the salt and the water, in this order.
        Assert.Equal(new[] { "bowl_butter1.png", "bowl_salt.png", "bowl_butter2.png", "water_pot.png", "bowl_butter3.png" }, Foods(3, "Bowl"));
        Next();
        Assert.True(Step(4).activeSelf);
    }

    [Fact]
    public void Step4MixesWithTheHandWhiskWhileTheElectricOneLeaves()
    {
        OpenAt(4);
        GameObject whisk = Item(4, "NormalBlender");
        // Press and MoveTo without Release keep the whisk held over the bowl while time runs.
        Player.Press(whisk.transform.position);
        Player.MoveTo(new Vector3(0, -1.2f, 0));
        UnityPlayer.Run(1f);
        // Using the hand whisk removes the electric one within a second.
        Assert.Null(Step(4).transform.Find("ElecBlender"));
        Transform slider = Find("Canvas/progressSlider").transform;
        UnityPlayer.Run(5f);
        Assert.True(slider.Find("Star1").gameObject.activeSelf);
        Assert.False(slider.Find("Star3").gameObject.activeSelf);
        Assert.Equal(new[] { "mix2.png" }, Foods(4, "Bowl"));
        Player.MoveTo(new Vector3(3, 1, 0));
        // Moving the whisk away from the bowl must freeze the progress slider.
        float paused = slider.GetComponent<Slider>().value;
        UnityPlayer.Run(2f);
        Assert.Equal(paused, slider.GetComponent<Slider>().value);
        Player.MoveTo(new Vector3(0, -1.2f, 0));
        UnityPlayer.Run(11f);
        // About 16 s of whisking over the bowl in total reach the final mix6 state.
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.Equal(new[] { "mix6.png" }, Foods(4, "Bowl"));
        Assert.False(slider.gameObject.activeSelf);
        Assert.True(whisk == null);
        Next();
        Assert.True(Step(5).activeSelf);
    }

    /// <summary>
    /// Reads the asset url of a named item in a step.
    /// </summary>
    static string Url(int step, string name)
    {
        return Item(step, name).GetComponent<DynamicAsset>().url;
    }

    [Fact]
    public void Step5PicksAMakerAndNextHandsItOn()
    {
        OpenAt(5);
        Player.Tap(Item(5, "Maker2"));
        UnityPlayer.Run(1.5f);
        // The first tap moves Maker2 onto targetPos; a second tap is still needed before Next.
        Assert.Equal(Item(5, "targetPos").transform.position, Item(5, "Maker2").transform.position);
        Player.Tap(Item(5, "Maker2"));
        Next();
        Assert.True(Step(6).activeSelf);
        Assert.Equal("4Waffles_cut/7-8/2.png", Url(6, "maker"));
    }

    [Fact]
    public void Step6ButtersTheMakerWithTheSolidButter()
    {
        // OpenAt sets maker 2, which the butter sprite's "_2" suffix is expected to match.
        OpenAt(6, 2);
        Drag(Item(6, "SolidButter"), new Vector3(0, -1, 0));
        UnityPlayer.Run(4f);
        Assert.Null(Step(6).transform.Find("LiquidButter"));
        Assert.Equal("4Waffles_cut/7-8/butter_2.png", Url(6, "SolidButter"));
        Next();
        Assert.True(Step(7).activeSelf);
    }

    [Fact]
    public void Step7SpoonsTheBatterInTwice()
    {
        OpenAt(7, 2);
        GameObject spoon = Item(7, "Spoon");
        Drag(spoon, new Vector3(0, -1, 0));
        UnityPlayer.Run(7f);
        Assert.True(Item(7, "mixture1").activeSelf);
        Assert.False(Item(7, "mixture2").activeSelf);
        // After the first spoonful the spoon goes back to (3.5, 0, 0), and no Next button exists
        // yet.
        Assert.Equal(new Vector3(3.5f, 0, 0), spoon.transform.position);
        Assert.Null(Find("Canvas/GameUI/Btn_Next"));
        Drag(spoon, new Vector3(0, -1, 0));
        UnityPlayer.Run(7f);
        Assert.True(Item(7, "mixture2").activeSelf);
        // The second spoonful fills mixture2 and hides the spoon.
        Assert.False(spoon.activeSelf);
        Next();
        Assert.True(Step(8).activeSelf);
    }

    [Fact]
    public void Step8ClosesTheLidBakesWithAPauseAndOpensWhenBaked()
    {
        OpenAt(8, 2);
        Player.Tap(Item(8, "makerbefore"));
        UnityPlayer.Run(0.5f);
        Assert.True(Item(8, "maker").activeSelf && Item(8, "cover").activeSelf);
        // Tapping switchOff starts the bake and its running sound.
        Player.Tap(Item(8, "switchOff"));
        UnityPlayer.Run(3f);
        Assert.True(IsPlaying(SoundConfig.Sound_freezer_running));
        UnityPlayer.Run(1f);
        // Tapping switchOn after about 4 s of baking pauses the bake slider. The slider is
        // expected between 0.35 and 0.45 and must not move during the 3 s wait.
        Player.Tap(Item(8, "switchOn"));
        Slider slider = Find("Canvas/bakeSlider").GetComponent<Slider>();
        float paused = slider.value;
        UnityPlayer.Run(3f);
        Assert.InRange(paused, 0.35f, 0.45f);
        Assert.Equal(paused, slider.value);
        Player.Tap(Item(8, "switchOff"));
        // After the bake resumes, it is not finished 5 s later but is finished by 7.5 s. By then
        // the lid and maker are hidden and the sound has stopped.
        UnityPlayer.Run(5f);
        Assert.False(Item(8, "makefinish").activeSelf);
        UnityPlayer.Run(2.5f);
        Assert.True(Item(8, "makefinish").activeSelf && Item(8, "finishlight").activeSelf);
        Assert.False(Item(8, "maker").activeSelf || Item(8, "cover").activeSelf);
        Assert.False(IsPlaying(SoundConfig.Sound_freezer_running));
        Next();
        Assert.True(Step(9).activeSelf);
    }

    [Fact]
    public void Step9TrimsTheEdgesToNinetyPercent()
    {
        OpenAt(9, 3);
        GameObject cutter = Item(9, "Cutter");
        // The cutter is held throughout. Two strokes along y = 0.5 cover roughly half the edges,
        // and the return strokes along y = -0.5 reach at least 90%.
        Player.Press(cutter.transform.position);
        Player.MoveTo(new Vector3(-2, 0.5f, 0));
        Player.MoveTo(new Vector3(2, 0.5f, 0));
        PaintCompleteChecker edges = Item(9, "hint3").GetComponent<PaintCompleteChecker>();
        Assert.InRange(edges.Progress, 0.4f, 0.6f);
        Player.MoveTo(new Vector3(2, -0.5f, 0));
        Player.MoveTo(new Vector3(-2, -0.5f, 0));
        Player.Release();
        Assert.True(edges.Progress >= 0.9f);
        UnityPlayer.Run(1f);
        Assert.True(cutter == null && Step(9).transform.Find("edge") == null);
        Next();
        Assert.True(Step(10).activeSelf);
    }

    /// <summary>
    /// Waits 1.3 s, taps the named bar in the toggle group, then waits 0.5 s.
    /// </summary>
    static void Switch(string bar)
    {
        UnityPlayer.Run(1.3f);
        Player.Tap("Canvas/toggleGroup/" + bar);
        UnityPlayer.Run(0.5f);
    }

    [Fact]
    public void Step10DecoratesFromTheFourBarsResetsAndHandsMakerAndSyrupOn()
    {
        OpenAt(10, 1);
        Transform deco = Find("GameLayer/deco").transform;
        Player.Tap("Canvas/syrupScroll/1");
        Assert.Equal("4Waffles_cut/10-11/syrup/1.png", Url(10, "syrup"));
        Switch("candy");
        Player.Tap("Canvas/candyScroll/1");
        Player.Tap(Item(10, "waffle1"));
        // A candy tap on the waffle adds a child under GameLayer/deco carrying the chosen candy
        // sprite.
        Assert.Equal("4Waffles_cut/10-11/candies/1.png", deco.GetChild(0).GetComponent<DynamicAsset>().url);
        Switch("sprincle");
        Player.Tap("Canvas/sprincleScroll/2");
        Player.Tap(new Vector3(1.8f, -1.5f, 0));
        Switch("fruits");
        Player.Tap("Canvas/fruitsScroll/1");
        Player.Tap(new Vector3(1.8f, -1.5f, 0));
        Player.Tap(Item(10, "waffle1"));
        Assert.Equal(9, deco.childCount);
        // Index 8 is the last piece placed: the fruit tapped onto the waffle.
        Assert.Equal("4Waffles_cut/10-11/fruits/fruits1.png", deco.GetChild(8).GetComponent<DynamicAsset>().url);
        Assert.True(Ticked(MenuLayer.syrup10g) && Ticked(MenuLayer.candies50g) && Ticked(MenuLayer.sprincles20g) && Ticked(MenuLayer.fruits50g));

        // Reset must clear every deco child, the syrup sprite and the syrup and fruit ticks.
        Player.Tap("Canvas/GameUI/Btn_Reset");
        UnityPlayer.Run(0.5f);
        Assert.Equal(0, deco.childCount);
        Assert.Null(Item(10, "syrup").GetComponent<SpriteRenderer>().sprite);
        Assert.False(Ticked(MenuLayer.syrup10g) || Ticked(MenuLayer.fruits50g));
        Switch("syrup");
        Player.Tap("Canvas/syrupScroll/2");
        Next();
        Assert.True(Step(11).activeSelf);
        Assert.True(Item(11, "finalFood").activeSelf);
        // The syrup picked after reset is the one carried into step 11.
        Assert.Equal("4Waffles_cut/10-11/syrup/2.png", Url(11, "syrup"));
    }

    /// <summary>
    /// Taps up to twelve points on a 4 by 3 grid with 0.6 spacing, using integer division for the
    /// row. It stops once Progress reaches upTo. For example, i = 5 gives column 1 and row 1, so
    /// the tap lands at (-0.3, -0.5).
    /// </summary>
    static void Bite(PaintCompleteChecker bites, float upTo)
    {
        for (int i = 0; i < 12 && bites.Progress < upTo; i++)
        {
            Player.Tap(new Vector3(-0.9f + i % 4 * 0.6f, -1.1f + i / 4 * 0.6f, 0));
        }
    }

    [Fact]
    public void Step11EatsOnceLoadedEatsAgainAndNextSavesTheLevel()
    {
        OpenAt(11, 3);
        Assert.True(Item(11, "finalFood").activeSelf);
        // With maker 3, waffle3 and the syrup stay inactive while finalFood is shown.
        Assert.False(Item(11, "waffle3").activeSelf || Item(11, "syrup").activeSelf);
        PaintCompleteChecker bites = Item(11, "finalFood").GetComponent<PaintCompleteChecker>();
        Bite(bites, 1f);
        Assert.True(bites.Progress >= 0.9f);
        UnityPlayer.Run(1f);
        Assert.NotNull(Find("Canvas/GameUI/Btn_EatAgain"));
        Player.Tap("Canvas/GameUI/Btn_EatAgain");
        UnityPlayer.Run(1f);
        // Eat Again resets the bite progress to zero.
        Assert.Equal(0, bites.Progress);
        Bite(bites, 0.1f);
        Assert.InRange(bites.Progress, 0.05f, 0.2f);
        Next();
        UnityPlayer.Run(2f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        // Next after eating returns to the choose scene and records one completed level.
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
    }

    [Fact]
    public void AnEggCracksOnlyOnTheRimAndOneAtATime()
    {
        OpenAt(1);
        // Tapping an egg before it reaches the rim leaves it at its start x of -3.5.
        Player.Tap(Item(1, "Egg1"));
        UnityPlayer.Run(2f);
        Assert.Equal(-3.5f, Item(1, "Egg1").transform.position.x, 3);
        Drag(Item(1, "Egg1"), new Vector3(0, -1.5f, 0));
        // Dragging Egg2 to the rim while Egg1 is there sends Egg2 back to x -2.3, checked to three
        // decimal places.
        Drag(Item(1, "Egg2"), new Vector3(0, -1.5f, 0));
        UnityPlayer.Run(1f);
        Assert.Equal(-2.3f, Item(1, "Egg2").transform.position.x, 3);
        Player.Tap(Item(1, "Egg1"));
        UnityPlayer.Run(2f);
        Assert.Single(Foods(1, "Bowl"));
        Assert.False(Ticked(MenuLayer.eggx2));
    }

    [Fact]
    public void TheElectricWhiskSpinsOverTheBowlAndTheHandWhiskLeaves()
    {
        OpenAt(4);
        GameObject mixer = Item(4, "ElecBlender/mixer");
        Player.Press(Item(4, "ElecBlender").transform.position);
        Player.MoveTo(new Vector3(0, -1.2f, 0));
        UnityPlayer.Run(1f);
        Assert.Null(Step(4).transform.Find("NormalBlender"));
        // Over the bowl the mixer shows a "mixerbowl" sprite; moved away, it shows mixer1.png.
        Assert.StartsWith("4Waffles_cut/5-6/mixerbowl", mixer.GetComponent<DynamicAsset>().url);
        Player.MoveTo(new Vector3(-3, 1, 0));
        Assert.Equal("4Waffles_cut/5-6/mixer1.png", mixer.GetComponent<DynamicAsset>().url);
        Player.MoveTo(new Vector3(0, -1.2f, 0));
        // 16 s over the bowl finish the mix and remove the electric whisk.
        UnityPlayer.Run(16f);
        Assert.Equal(new[] { "mix6.png" }, Foods(4, "Bowl"));
        Assert.Null(Step(4).transform.Find("ElecBlender"));
    }

    [Fact]
    public void TheSprayButtersTheMakerAndTheSolidButterLeaves()
    {
        OpenAt(6, 1);
        Drag(Item(6, "LiquidButter"), new Vector3(0, -1, 0));
        UnityPlayer.Run(3f);
        // With maker 1, the spray shows the oil layer with butter_1 and hides the solid butter.
        Assert.True(Item(6, "LiquidButter/spray").activeSelf && Item(6, "maker/oil").activeSelf);
        Assert.Equal("4Waffles_cut/7-8/butter_1.png", Url(6, "maker/oil"));
        Assert.False(Item(6, "SolidButter").activeSelf);
        UnityPlayer.Run(4f);
        // The spray itself is removed 4 s later.
        Assert.Null(Step(6).transform.Find("LiquidButter"));
        Next();
        Assert.True(Step(7).activeSelf);
    }

    [Fact]
    public void ALockedMakerOpensTheMiniShopAndIsPickedOnlyAfterAWatchedVideo()
    {
        OpenAt(5);
        Player.Tap(Item(5, "Maker3"));
        UnityPlayer.Run(1.5f);
        // A locked maker opens the mini shop instead of moving onto targetPos.
        Assert.NotNull(Find("Canvas/MiniShopLayer(Clone)"));
        Assert.NotEqual(Item(5, "targetPos").transform.position, Item(5, "Maker3").transform.position);
        WatchVideo();
        // Watching the video removes Maker3's lock image, so the next tap can pick it.
        Assert.Null(Item(5, "Maker3").transform.Find("rewardIcon/lockImg"));
        Player.Tap(Item(5, "Maker3"));
        UnityPlayer.Run(1.5f);
        Next();
        // Picking Maker3 then pressing Next shows maker sprite 3.png in step 6.
        Assert.Equal("4Waffles_cut/7-8/3.png", Url(6, "maker"));
    }
}
