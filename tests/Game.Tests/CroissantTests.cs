/*
 * Plays the croissant dish scene through the DishTest base, built with the scene name and two
 * numbers passed on to it. Unlike the cornmeal scene it opens with no screen lock. Most tests call
 * StartAt to begin at one step, drive the tools with drags, holds and taps, and check the active
 * step, the ticked recipe rows and the DynamicAsset URL each object shows. The oven tests use Turn
 * to wiggle a dial frame by frame, checking the pointer angles and that baking starts only once
 * the needed dials are set. The last step is eaten tap by tap, and Next goes back to the choose
 * scene with one completed level saved.
 */
using Module5_CroissantScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CroissantTests : DishTest
{
    public CroissantTests() : base(MySceneManager.CroissantScene, 1.2f, 1f)
    {
    }

    static Vector3 At(GameObject go)
    {
        return go.transform.position;
    }

    /// <summary>
    /// Holds the tool over the target's position for the given simulated seconds, then lets go.
    /// </summary>
    static void Hold(GameObject tool, GameObject target, float seconds)
    {
        Hold(tool, At(target));
        UnityPlayer.Run(seconds);
        Player.Release();
    }

    [Fact]
    public void TheSceneStartsAtStep0WithTheRecipeAndNoScreenLock()
    {
        Open();
        Assert.True(GameObject.Find("Module/Steps/Step0").activeSelf);
        Assert.True(GameData.instance.isShowAd);
        Assert.True(Logged("EnterModule: food1.0_core_chocolatecroissant"));
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_Home").activeSelf);
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_Menu").activeSelf);
        Assert.True(Logged("======request===False"));
        Image screenLock = GameObject.Find("Canvas/ScreenLock").GetComponent<Image>();
        Assert.False(screenLock.enabled);
        // The lock is switched on again before each event, so each of the three unlock events is
        // shown to hide it on its own.
        foreach (string unlock in new[] { "event_unlock_croissant", "event_unlock_food", "event_unlock_all" })
        {
            screenLock.enabled = true;
            Messenger.DispatchEvent(unlock, 5);
            Assert.False(screenLock.enabled);
        }

        Player.Tap("Canvas/GameUI/Btn_Menu");
        UnityPlayer.Run(0.5f);
        Transform rows = GameObject.Find("Canvas/MenuLayer/ingredientsGroup").transform;
        // The menu lists salt first and jam eighth, at index 7.
        Assert.Equal(MenuLayer.salt10g, rows.GetChild(0).name);
        Assert.Equal(MenuLayer.jam50g, rows.GetChild(7).name);
        Player.Tap("Canvas/MenuLayer/btnClose");

        // Polls one second at a time, up to 60 seconds, until Play exists; the tap runs even if
        // the limit is reached.
        for (int i = 0; i < 60 && GameObject.Find("Canvas/GameUI/Btn_Play") == null; i++)
        {
            UnityPlayer.Run(1f);
        }
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(0.5f);
        Assert.True(GameObject.Find("Module/Steps/Step1").activeSelf);
    }

    [Fact]
    public void Step1PoursSugarSaltAndYeastIntoTheBowlThenGoesOn()
    {
        StartAt(1);
        GameObject bowl = Item(1, "Bowl");
        foreach (string tool in new[] { "Spoon", "Salt", "YeastSpoon" })
        {
            Player.Drag(At(Item(1, tool)), At(bowl));
        }
        UnityPlayer.Run(8f);
        Assert.False(Step(1).activeSelf);
        Assert.True(Step(2).activeSelf);
        // One texture in step 2's bowl for each of the three pours.
        Assert.Equal(3, Item(2, "Bowl").GetComponent<Container>().m_foodTextureArr.Count);
        Assert.True(Ticked(MenuLayer.sugar20g) && Ticked(MenuLayer.salt10g) && Ticked(MenuLayer.yeast10g));
    }

    [Fact]
    public void Step2SiftsTheFlourWithTwoShakesOfTheSieve()
    {
        StartAt(2);
        GameObject sieve = Item(2, "Sieve");
        Player.Drag(At(Item(2, "Spoon")), At(sieve));
        UnityPlayer.Run(7f);
        Player.Tap(sieve);
        UnityPlayer.Run(4f);
        Player.Tap(sieve);
        UnityPlayer.Run(5f);
        // Passes only once the sieve has been destroyed after the second shake.
        Assert.True(sieve == null);
        Assert.True(Ticked(MenuLayer.flour300g));
        Next();
        Assert.True(Step(3).activeSelf);
        Assert.Contains("4Waffles_cut/2-4/bowl_flour.png", Item(3, "Bowl").GetComponent<Container>().m_foodTextureArr);
    }

    /// <summary>
    /// Step 3 moves on by itself, while steps 5 and 7 wait for Next.
    /// </summary>
    [Theory]
    [InlineData(3, false)]
    [InlineData(5, true)]
    [InlineData(7, true)]
    public void StirringOverTheBowlForTwelveSecondsMixesItAndGoesOn(int step, bool next)
    {
        StartAt(step);
        Hold(Item(step, "Agitator"), Item(step, "Bowl"), 12.5f);
        Assert.True(Item(step, "Progress/Star2").activeSelf);
        UnityPlayer.Run(1f);
        if (next)
        {
            Next();
        }
        Assert.False(Step(step).activeSelf);
        Assert.True(Step(step + 1).activeSelf);
    }

    [Fact]
    public void Step4GratesTheButterIntoTheBowl()
    {
        StartAt(4);
        Hold(Item(4, "Cheese"), Item(4, "Grater"), 6.5f);
        Assert.True(Item(4, "crumb4").activeSelf);
        Assert.True(Ticked(MenuLayer.grambutter100g));
        Next();
        Assert.True(Step(5).activeSelf);
    }

    [Fact]
    public void Step6PoursTheMilk()
    {
        StartAt(6);
        Player.Drag(At(Item(6, "Milk")), At(Item(6, "Bowl")));
        UnityPlayer.Run(7f);
        Assert.True(Ticked(MenuLayer.milk300ml));
        Next();
        Assert.True(Step(7).activeSelf);
    }

    [Theory]
    [InlineData(8, 16f)]
    [InlineData(10, 8f)]
    public void RollingThePinOverTheDoughRollsItOut(int step, float seconds)
    {
        StartAt(step);
        GameObject stick = Item(step, "Stick");
        Player.Press(At(stick));
        Player.MoveTo(At(Item(step, "Dough")));
        UnityPlayer.Run(seconds * 0.6f);
        // Checked at 60% of the time: the pin lies at 90 degrees on step 8 and at 0 on step 10.
        Assert.Equal(step == 8 ? 90 : 0, Mathf.RoundToInt(stick.transform.eulerAngles.z));
        // 0.6 plus 0.45 runs just past the given time: 9.6 + 7.2 = 16.8 seconds for step 8 and 8.4
        // for step 10.
        UnityPlayer.Run(seconds * 0.45f);
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.True(stick == null);
        Assert.EndsWith(step == 8 ? "flour_snowy7.png" : "flour5.png", Item(step, "Dough").GetComponent<DynamicAsset>().url);
        Next();
        Assert.True(Step(step + 1).activeSelf);
    }

    [Fact]
    public void Step9PutsTheButterOnTheDoughAndFoldsItInFourTaps()
    {
        StartAt(9);
        GameObject dough = Item(9, "Dough");
        Player.Drag(At(Item(9, "Butter")), At(dough));
        UnityPlayer.Run(2.5f);
        for (int i = 0; i < 4; i++)
        {
            // Step 9 is still open before each of the four taps and gives way to step 10 after the
            // last.
            Assert.True(Step(9).activeSelf);
            Player.Tap(dough);
        }
        Assert.EndsWith("flour3.png", dough.GetComponent<DynamicAsset>().url);
        Assert.True(Step(10).activeSelf);
    }

    [Fact]
    public void Step11CutsTwoStripsAlongTheEightMarks()
    {
        StartAt(11);
        Vector3 piece = At(Item(11, "Piece1"));
        Player.Press(At(Item(11, "Cutter")));
        // The cutter passes over trigger1 to trigger8 in order in one press.
        for (int i = 1; i <= 8; i++)
        {
            Player.MoveTo(At(Item(11, "trigger" + i)));
        }
        Player.Release();
        UnityPlayer.Run(2.5f);
        // The first strip rises 0.5 units, compared to three decimals, and line4 turns blue.
        Assert.Equal(piece.y + 0.5f, At(Item(11, "Piece1")).y, 3);
        Assert.Equal(Color.blue, Item(11, "line4").GetComponent<SpriteRenderer>().color);
        Next();
        Assert.True(Step(12).activeSelf);
    }

    [Fact]
    public void Step12CutsByItselfOnceTheCutterTouchesTheLine()
    {
        StartAt(12);
        GameObject cutter = Item(12, "Cutter");
        Hold(cutter, Item(12, "line1"), 2f);
        // Touching line1 snaps the cutter to Pos1's x, and the cut then finishes without more
        // input.
        Assert.Equal(At(Item(12, "Pos1")).x, At(cutter).x, 3);
        UnityPlayer.Run(3.5f);
        Assert.EndsWith("13/flour7.png", Item(12, "Piece").GetComponent<DynamicAsset>().url);
        Next();
        Assert.True(Step(13).activeSelf);
    }

    [Fact]
    public void Step13PicksAFreeFillingAndHandsItOn()
    {
        StartAt(13);
        UnityPlayer.Run(1f);
        Transform bar = GameObject.Find("Canvas/FillingScroll/Content").transform;
        // Filling 2 is not free: the tap shows a reward icon and no tick, and a moment later opens
        // the mini shop, which is closed before the free filling 3 is chosen.
        Player.Tap(bar.Find("2").gameObject);
        Assert.NotNull(bar.Find("2/rewardIcon"));
        Assert.False(bar.Find("2/right").gameObject.activeSelf);
        UnityPlayer.Run(1f);
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/btnClose");
        UnityPlayer.Run(1f);
        Player.Tap(bar.Find("3").gameObject);
        Assert.True(bar.Find("3/right").gameObject.activeSelf);
        Assert.EndsWith("13/filling/3.png", Item(13, "Filling").GetComponent<DynamicAsset>().url);
        Assert.True(Ticked(MenuLayer.fillings30g));
        Next();
        Assert.True(Step(14).activeSelf);
        // The chosen filling is handed on to steps 14, 15 and 16, the last as the number 3.
        Assert.EndsWith("13/filling/3.png", Item(14, "Choppingboard/Piece2/Filling").GetComponent<DynamicAsset>().url);
        Assert.EndsWith("15-17/3.png", Item(15, "OvenWare/Croissant/Filling").GetComponent<DynamicAsset>().url);
        Assert.Equal(3, Step(16).GetComponent<Step16>().m_SelectFilling);
    }

    [Fact]
    public void Step14RollsTheCroissantUpInFourTaps()
    {
        StartAt(14);
        for (int i = 1; i <= 4; i++)
        {
            Player.Tap(Item(14, "Choppingboard/Piece" + i));
            UnityPlayer.Run(1.1f);
            Assert.True(Item(14, "Choppingboard/Piece" + (i + 1)).activeSelf);
        }
        Next();
        Assert.True(Step(15).activeSelf);
        // Tapping Next again on step 15 does not move past the unbaked oven.
        Player.Tap("Canvas/GameUI/Btn_Next");
        UnityPlayer.Run(1f);
        Assert.True(Step(15).activeSelf);
    }

    /// <summary>
    /// Presses the dial and, for the given number of frames, moves the pointer between the knob and
    /// 0.3 units to its right: 3 moves go to offsets 0, 0.3, 0. Then it lets go.
    /// </summary>
    static void Turn(GameObject dial, int moves)
    {
        Vector3 knob = At(dial);
        Player.Press(knob);
        for (int i = 0; i < moves; i++)
        {
            UnityPlayer.PointerMove(UnityPlayer.WorldToScreen(knob + new Vector3(i % 2 * 0.3f, 0, 0)));
            UnityPlayer.Frame();
        }
        Player.Release();
    }

    [Fact]
    public void Step15BakesTheCroissantOnceBothDialsAreSet()
    {
        StartAt(15);
        UnityPlayer.Run(3f);
        GameObject panel = Item(15, "OvenPanel");
        Assert.Equal(Vector3.zero, At(panel));
        Oven oven = Item(15, "Oven").GetComponent<Oven>();
        // Wraps the oven's callback to count bakes while still running the original.
        BoxBase.VoidDelegate bake = oven.onFrameOK;
        int bakes = 0;
        oven.onFrameOK = () =>
        {
            bakes++;
            bake();
        };
        Player.Press(At(Item(15, "OvenPanel/temp")));
        Player.MoveTo(At(Item(15, "OvenPanel/temp")) + new Vector3(0.3f, 0, 0), 1);
        // One move of 0.3 units to the right turns the temperature pointer to 112 degrees.
        Assert.Equal(112, Mathf.RoundToInt(Item(15, "OvenPanel/temp/point").transform.eulerAngles.z));
        Player.Release();
        Turn(Item(15, "OvenPanel/temp"), 25);
        Turn(Item(15, "OvenPanel/time"), 50);
        UnityPlayer.Run(1.5f);
        Assert.False(panel.activeSelf);
        // Both dials set, the panel hides and the bake callback runs exactly once.
        Assert.Equal(1, bakes);
        UnityPlayer.Run(3f);
        Assert.EndsWith("15-17/croissant1.png", Item(15, "OvenWare/Croissant").GetComponent<DynamicAsset>().url);
        UnityPlayer.Run(11f);
        Assert.True(Item(15, "OvenWare/Croissant/Filling").activeSelf);
        Assert.EndsWith("15-17/croissant.png", Item(15, "OvenWare/Croissant").GetComponent<DynamicAsset>().url);
        UnityPlayer.Run(7f);
        // The door ends at the x of openDoorPos, compared to three decimals.
        Assert.Equal(At(Item(15, "Oven/openDoorPos")).x, At(Item(15, "Oven/door")).x, 3);
        Next();
        Assert.True(Step(16).activeSelf);
    }

    [Fact]
    public void Step16PicksAJamAndHandsTheChoicesToStep17()
    {
        SkipIntro();
        // Step 16's filling is set before it starts, so the test needs no pass through step 13.
        Step(16).GetComponent<Step16>().m_SelectFilling = 3;
        Begin(16);
        UnityPlayer.Run(1f);
        Assert.EndsWith("15-17/3.png", Item(16, "Croissant/Filling").GetComponent<DynamicAsset>().url);
        Player.Tap("Canvas/JamScroll/Content/5");
        Assert.True(Item(16, "Jam").activeSelf);
        Assert.False(Item(16, "EmptyJam").activeSelf);
        Assert.EndsWith("15-17/jam/5.png", Item(16, "Jam").GetComponent<DynamicAsset>().url);
        Assert.True(Ticked(MenuLayer.jam50g));
        Next();
        Assert.True(Step(17).activeSelf);
        Assert.EndsWith("15-17/jam/5.png", Item(17, "Jam").GetComponent<DynamicAsset>().url);
        Assert.EndsWith("15-17/3.png", Item(17, "Croissant/Filling").GetComponent<DynamicAsset>().url);
    }

    [Fact]
    public void Step17IsEatenBiteByBiteThenNextSavesTheLevelAndGoesToChoose()
    {
        StartAt(17);
        GameObject food = Item(17, "FinalFood");
        PaintCompleteChecker eaten = food.GetComponent<PaintCompleteChecker>();
        Assert.True(food.activeSelf);
        Assert.False(Item(17, "Croissant").activeSelf);
        // A tap off the croissant eats nothing.
        Player.Tap(new Vector3(2.5f, 1.5f, 0));
        Assert.Equal(0f, eaten.Progress);
        Player.Tap(Vector3.zero);
        Assert.InRange(eaten.Progress, 0.1f, 0.5f);
        // x and y each take -0.75, -0.25, 0.25 and 0.75, so 16 taps cover the food and bring
        // progress to at least 0.93.
        for (float x = -0.75f; x < 1; x += 0.5f)
        {
            for (float y = -0.75f; y < 1; y += 0.5f)
            {
                Player.Tap(new Vector3(x, y, 0));
            }
        }
        Assert.True(eaten.Progress >= 0.93f);
        Assert.True(IsPlaying(SoundConfig.Sound_burp));
        UnityPlayer.Run(1.5f);
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_Next").activeSelf);
        Player.Tap("Canvas/GameUI/Btn_EatAgain");
        UnityPlayer.Run(1f);
        Assert.Equal(0f, eaten.Progress);
        Assert.Null(GameObject.Find("Canvas/GameUI/Btn_EatAgain"));

        Player.Tap("Canvas/GameUI/Btn_Next");
        UnityPlayer.Run(3f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
    }

    [Fact]
    public void TheOvenBakesOnlyOnceBothDialsReachTheirMarks()
    {
        StartAt(15);
        UnityPlayer.Run(3f);
        GameObject panel = Item(15, "OvenPanel");
        DynamicAsset croissant = Item(15, "OvenWare/Croissant").GetComponent<DynamicAsset>();
        Turn(Item(15, "OvenPanel/temp"), 25);
        // After 25 wiggles the temperature pointer sits between 57 and 60 degrees; 10 on the time
        // dial are too few, so the panel stays and the croissant keeps its raw image.
        Assert.InRange(Item(15, "OvenPanel/temp/point").transform.eulerAngles.z, 57f, 60f);
        Turn(Item(15, "OvenPanel/time"), 10);
        UnityPlayer.Run(5f);
        Assert.True(panel.activeSelf);
        Assert.EndsWith("croissant0.png", croissant.url);

        // 40 more, 50 in all as in the bake test, bring the time pointer to 328 degrees and start
        // the bake.
        Turn(Item(15, "OvenPanel/time"), 40);
        Assert.Equal(328, Mathf.RoundToInt(Item(15, "OvenPanel/time/point").transform.eulerAngles.z));
        UnityPlayer.Run(5f);
        Assert.False(panel.activeSelf);
        Assert.EndsWith("croissant1.png", croissant.url);
    }

    [Theory]
    [InlineData("temp", "temperature", "time")]
    [InlineData("time", "time", "temp")]
    public void AnOvenWithOneDialBakesOnceThatDialIsSet(string dial, string pointer, string other)
    {
        SkipIntro();
        OvenPanel panel = Item(15, "OvenPanel").GetComponent<OvenPanel>();
        (panel.isNullTemp, panel.isNullTime) = (dial == "temp", dial == "time");
        // With the flag set to match, the chosen dial and its oven pointer are removed before the
        // step begins; "temp" pairs with "temperature" and "time" with "time".
        Object.DestroyImmediate(Item(15, "OvenPanel/" + dial));
        Object.DestroyImmediate(Item(15, "Oven/" + pointer));
        Begin(15);
        UnityPlayer.Run(3f);
        Turn(Item(15, "OvenPanel/" + other), 50);
        UnityPlayer.Run(5f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.EndsWith("croissant1.png", Item(15, "OvenWare/Croissant").GetComponent<DynamicAsset>().url);
    }

    [Fact]
    public void StirringCountsOnlyWhileTheAgitatorIsOverTheBowl()
    {
        StartAt(3);
        GameObject agitator = Item(3, "Agitator");
        Player.Press(At(agitator));
        Player.MoveTo(At(Item(3, "Bowl")));
        UnityPlayer.Run(6f);
        // The agitator leaves the bowl after six seconds; the ten seconds away add nothing, so the
        // second star is missing and step 3 stays.
        Player.MoveTo(new Vector3(-3.5f, 2.5f, 0));
        UnityPlayer.Run(10f);
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.True(Step(3).activeSelf);
        Assert.False(Item(3, "Progress/Star2").activeSelf);

        // Another 6.5 seconds over the bowl is enough, as the earlier six still count: 6 + 6.5 =
        // 12.5, the time the stirring theory holds.
        Hold(agitator, Item(3, "Bowl"), 6.5f);
        UnityPlayer.Run(1f);
        Assert.True(Step(4).activeSelf);
    }
}
