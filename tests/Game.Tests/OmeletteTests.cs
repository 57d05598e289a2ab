/*
 * Plays the omelette scene step by step, from the Step0 intro through Step11 eating, using the
 * DishTest helpers. Most tests call StartAt to hide the intro and activate one step directly. They
 * then drive it with drags, taps and holds, and check the layers under foodmask/foodRoot, sprite
 * URLs on DynamicAsset, menu ticks, and which step turns active. Steps 4, 7, 8, 9, 10 and 11 end
 * with Next, which here waits 1 s before the tap and 0.5 s after it; steps 1, 2, 3, 5 and 6 move
 * on by themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OmeletteTests : DishTest
{
    public OmeletteTests() : base(MySceneManager.OmeletteScene, 1f, 0.5f)
    {
    }

    /// <summary>
    /// Counts the food layers a container shows, for example three after three eggs are cracked
    /// into the bowl.
    /// </summary>
    static int Layers(Transform container)
    {
        return container.Find("foodmask/foodRoot").childCount;
    }

    static string Url(Transform t)
    {
        return t.GetComponent<DynamicAsset>().url;
    }

    /// <summary>
    /// Presses the whisk and holds it over the bowl; mixing only progresses while it stays there.
    /// </summary>
    static void Whisk(Transform step, float seconds)
    {
        Hold(step.Find("Agitator").gameObject, step.Find("Bowl").position);
        UnityPlayer.Run(seconds);
    }

    [Fact]
    public void TheSceneStartsAtStep0WithTheRecipeCardAndDropsTheScreenLockOnAnUnlock()
    {
        Open();
        Assert.True(Find("Module/Steps/Step0").activeSelf);
        Assert.True(GameData.instance.isShowAd);
        Assert.True(Logged("EnterModule: food1.0_core_omelette"));
        Assert.True(Find("Canvas/GameUI/Btn_Home").activeSelf);
        Player.Tap("Canvas/GameUI/Btn_Menu");
        UnityPlayer.Run(0.5f);
        Assert.Equal(6, Find("Canvas/MenuLayer/ingredientsGroup").transform.childCount);

        Image screenLock = Find("Canvas/ScreenLock").GetComponent<Image>();
        // The lock is turned back on before each event, so each event with argument 1 is shown to
        // hide it on its own.
        foreach (string unlock in new[] { "event_unlock_food", "event_unlock_all", "event_unlock_omelette" })
        {
            screenLock.enabled = true;
            Messenger.DispatchEvent(unlock, 1);
            Assert.False(screenLock.enabled);
        }
    }

    [Fact]
    public void Step1CracksTheThreeEggsIntoTheBowlThenGoesOn()
    {
        Transform step = StartAt(1);
        Vector3 bowl = step.Find("Bowl").position;
        // Each egg is dragged to the bowl, tapped to crack, and gone within 4 s.
        for (int i = 1; i <= 3; i++)
        {
            GameObject egg = step.Find("Egg" + i).gameObject;
            Player.Drag(egg.transform.position, bowl);
            UnityPlayer.Run(0.6f);
            Player.Tap(egg);
            UnityPlayer.Run(4f);
            // Unity's overloaded == reports the destroyed egg as null.
            Assert.True(egg == null);
        }
        Assert.Equal(3, Layers(step.Find("Bowl")));
        Assert.True(Ticked(MenuLayer.eggx3));
        Assert.True(Step(2).activeSelf);
        Assert.Equal(3, Layers(Steps.Find("Step2/Bowl")));
    }

    [Fact]
    public void OnlyOneEggAtATimeWaitsOverTheBowl()
    {
        Transform step = StartAt(1);
        Vector3 bowl = step.Find("Bowl").position;
        Transform egg1 = step.Find("Egg1");
        Transform egg2 = step.Find("Egg2");
        // While egg1 waits over the bowl, egg2 dragged there returns home and a tap on it adds
        // nothing. Once egg1 is cracked, egg2 takes egg1's waiting spot.
        Vector3 home = egg2.position;
        Player.Drag(egg1.position, bowl);
        UnityPlayer.Run(0.6f);
        Vector3 crack = egg1.position;
        Player.Drag(home, bowl);
        UnityPlayer.Run(0.6f);
        Assert.Equal(home, egg2.position);
        Player.Tap(egg2.gameObject);
        UnityPlayer.Run(1.5f);
        Assert.Equal(0, Layers(step.Find("Bowl")));

        Player.Tap(egg1.gameObject);
        UnityPlayer.Run(4f);
        Player.Drag(home, bowl);
        UnityPlayer.Run(0.6f);
        Assert.Equal(crack, egg2.position);
        Assert.Equal(1, Layers(step.Find("Bowl")));
    }

    [Fact]
    public void Step2WhisksTheEggsWhileTheWhiskStaysInTheBowlThenGoesOn()
    {
        Transform step = StartAt(2);
        Slider progress = step.Find("Progress").GetComponent<Slider>();
        // After 8.5 s of whisking the progress bar shows its second star but not the third, along
        // with the moving whisk sprite and the mixing sound.
        Whisk(step, 8.5f);
        Assert.True(progress.gameObject.activeSelf);
        Assert.True(step.Find("Progress/Star2").gameObject.activeSelf);
        Assert.False(step.Find("Progress/Star3").gameObject.activeSelf);
        Assert.Equal("1omellette_cut/make1/agitator2.png", Url(step.Find("Agitator")));
        Assert.True(IsPlaying(SoundConfig.Sound_liquid_mix));

        // Another 8.5 s (17 s in all) finishes mixing. After release the whisk is removed and
        // Step3 replaces this step.
        UnityPlayer.Run(8.5f);
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.True(Step(3).activeSelf);
        Assert.False(step.gameObject.activeSelf);
        Assert.Null(step.Find("Agitator"));
    }

    [Fact]
    public void TheMixingStopsWhenTheWhiskLeavesTheBowl()
    {
        Transform step = StartAt(2);
        Slider progress = step.Find("Progress").GetComponent<Slider>();
        Whisk(step, 3f);
        // Moving off the bowl freezes progress, restores the idle sprite and stops the sound.
        // Coming back for 2 s raises progress by more than 0.1.
        Player.MoveTo(new Vector3(3, 2, 0));
        float left = progress.normalizedValue;
        UnityPlayer.Run(3f);
        Assert.Equal(left, progress.normalizedValue);
        Assert.Equal("1omellette_cut/make1/agitator1.png", Url(step.Find("Agitator")));
        Assert.False(IsPlaying(SoundConfig.Sound_liquid_mix));

        Player.MoveTo(step.Find("Bowl").position);
        UnityPlayer.Run(2f);
        Assert.True(progress.normalizedValue > left + 0.1f);
    }

    [Fact]
    public void Step3ShakesSaltAndPepperIntoTheBowlThenGoesOn()
    {
        Transform step = StartAt(3);
        // Both shakers are dragged to the same point below the bowl, which then shows three
        // layers; the ticks and Step4 follow about 5 s later.
        Player.Drag(step.Find("Salt").position, new Vector3(0, -2.2f, 0));
        Player.Drag(step.Find("Pepper").position, new Vector3(0, -2.2f, 0));
        UnityPlayer.Run(3f);
        Assert.Equal(3, Layers(step.Find("Bowl")));
        UnityPlayer.Run(5f);
        Assert.True(Ticked(MenuLayer.salt5g));
        Assert.True(Ticked(MenuLayer.blackpepper5g));
        Assert.True(Step(4).activeSelf);
        Assert.Equal(3, Layers(Steps.Find("Step4/Bowl")));
    }

    [Fact]
    public void Step4WhisksAgainAndNextGoesToStep5()
    {
        Transform step = StartAt(4);
        // 17 s matches the full whisking time seen in step 2.
        Whisk(step, 17f);
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.Null(step.Find("Agitator"));
        Next();
        Assert.True(Step(5).activeSelf);
    }

    [Fact]
    public void Step5PoursTheOilAndMeltsTheButterInFourTapsThenGoesOn()
    {
        Transform step = StartAt(5);
        Transform butter = step.Find("Butter");
        Player.Drag(step.Find("Olive").position, new Vector3(0, -2.2f, 0));
        Player.Drag(butter.position, step.Find("Pot").position);
        UnityPlayer.Run(0.6f);
        // Four taps about a second apart melt the butter away; the oil tick follows 3 s later.
        for (int i = 1; i <= 4; i++)
        {
            Player.Tap(butter.gameObject);
            UnityPlayer.Run(1.1f);
        }
        Assert.True(butter == null);
        Assert.True(Ticked(MenuLayer.butter20g));
        UnityPlayer.Run(3f);
        Assert.True(Ticked(MenuLayer.oliveoil30ml));
        Assert.True(Step(6).activeSelf);
        // The oil and the butter carry over as two layers in Step6's pot.
        Assert.Equal(2, Layers(Steps.Find("Step6/Pot")));
    }

    [Fact]
    public void Step6PoursTheBatterOnATapAndFriesItThenGoesOn()
    {
        Transform step = StartAt(6);
        // One tap pours the batter and the bowl is gone within 5 s. Another 7.5 s of frying ends
        // on the fifth omelet sprite and Step7.
        Player.Tap(step.Find("Bowl").gameObject);
        UnityPlayer.Run(5f);
        Assert.Null(step.Find("Bowl"));
        Assert.True(step.Find("Progress").gameObject.activeSelf);
        Assert.True(IsPlaying(SoundConfig.Sound_frying_food));
        UnityPlayer.Run(7.5f);
        Transform food = step.Find("Pot/foodmask/foodRoot");
        Assert.Equal("1omellette_cut/make2/omelet5.png", Url(food.GetChild(food.childCount - 1)));
        Assert.True(Step(7).activeSelf);
    }

    [Fact]
    public void Step7FlipsTheOmeletteWithTheSpatulaFriesItAgainAndNextGoesToStep8()
    {
        Transform step = StartAt(7);
        // The spatula drag flips the omelette to its first sprite, and the spatula is gone 2 s
        // later.
        Player.Drag(step.Find("Shovel").position, step.Find("omelette").position);
        UnityPlayer.Run(4f);
        Assert.Equal("1omellette_cut/make2/omelet1.png", Url(step.Find("omelette")));
        UnityPlayer.Run(2f);
        Assert.Null(step.Find("Shovel"));
        UnityPlayer.Run(7.5f);
        // After the second fry the fire is off, which is when Next is tapped.
        Assert.False(step.Find("fire").gameObject.activeSelf);
        Next();
        Assert.True(Step(8).activeSelf);
    }

    [Fact]
    public void Step8DropsThePickedToppingWhereTheOmeletteIsTappedResetClearsAndNextGoesToStep9()
    {
        Transform step = StartAt(8);
        Transform deco = Find("GameLayer/Table/deco").transform;
        // Picks topping 3 from the sprinkle scroll. Two of the three taps land on the omelette and
        // add a topping; the one at (3, 2) adds nothing.
        Player.Tap("Canvas/sprincleScroll/3");
        foreach (Vector3 tap in new[] { new Vector3(0, -0.3f, 0), new Vector3(3, 2, 0), new Vector3(1, 0, 0) })
        {
            Player.Tap(tap);
            UnityPlayer.Run(0.5f);
        }
        Assert.Equal(2, deco.childCount);
        Assert.Equal("1omellette_cut/make3/1/3.png", Url(deco.GetChild(1)));
        Assert.True(Ticked(MenuLayer.veggiesmeats50g));

        // Reset removes the toppings and clears the tick within the same frame.
        Player.Tap("Canvas/GameUI/Btn_Reset");
        UnityPlayer.Frame();
        Assert.Equal(0, deco.childCount);
        Assert.False(Ticked(MenuLayer.veggiesmeats50g));
        Next();
        Assert.True(Step(9).activeSelf);
    }

    [Fact]
    public void Step9FoldsTheTappedOmeletteAndNextGoesToStep10()
    {
        Transform step = StartAt(9);
        Player.Tap(step.Find("omelette").gameObject);
        Assert.False(step.Find("omelette").gameObject.activeSelf);
        Assert.True(Find("GameLayer/Table/omeletteup").activeSelf);
        Assert.True(Find("GameLayer/Table/omelettedown").activeSelf);
        Next();
        Assert.True(Step(10).activeSelf);
        // The move to step 10 must be logged exactly once.
        Assert.Single(UnityPlayer.log.FindAll(line => line.Contains("goStep1: 10 from: Step9")));
    }

    /// <summary>
    /// The drink bar is open by default, so only the other bars need their toggle and 1.3 s to
    /// open. The drink bar's scroll is named drinkScroll.
    /// </summary>
    static void Pick(string bar, string item)
    {
        if (bar != "drinks")
        {
            Player.Tap("Canvas/toggleGroup/" + bar);
            UnityPlayer.Run(1.3f);
        }
        Player.Tap("Canvas/" + (bar == "drinks" ? "drink" : bar) + "Scroll/" + item);
    }

    [Fact]
    public void Step10SetsTheTableFromTheFourBarsSkippingLockedItemsAndHandsTheChoicesToStep11()
    {
        Transform step = StartAt(10);
        UnityPlayer.Run(0.5f);
        Pick("drinks", "2");
        Assert.Equal("1omellette_cut/decoration/drink/cup1_2.png", Url(step.Find("drink/foodmask/foodRoot/food")));
        Pick("sweet", "4");
        Assert.Equal("1omellette_cut/decoration/Sidedishes/4.png", Url(step.Find("sweetplate/sweet")));
        // Once the sweet bar is open, drink item 2 is scaled to zero.
        Assert.Equal(Vector3.zero, Find("Canvas/drinkScroll/2").transform.localScale);
        Pick("plate", "5");
        UnityPlayer.Frame();
        // Plate 5 is locked: an alert is logged and the plate stays on 1, so plate 2 is picked
        // instead.
        Assert.True(Logged("Alert: Unlocking requires an internet connection"));
        Assert.Equal("1omellette_cut/decoration/plate/1.png", Url(step.Find("plate")));
        Player.Tap("Canvas/plateScroll/2");
        Pick("spoon", "3");
        Next();

        // Step11 receives the chosen plate, spoon and sweet.
        Transform step11 = Steps.Find("Step11");
        Assert.True(step11.gameObject.activeSelf);
        Assert.True(step11.Find("finalFood").gameObject.activeSelf);
        Assert.Equal("1omellette_cut/decoration/plate/2.png", Url(step11.Find("plate")));
        Assert.Equal("1omellette_cut/decoration/spoon/3.png", Url(step11.Find("spoon")));
        Assert.Equal("1omellette_cut/decoration/Sidedishes/4.png", Url(step11.Find("sweetplate/sweet")));
    }

    [Fact]
    public void Step11EatsAndDrinksEatAgainResetsAndNextSavesTheLevelAndGoesBackToChoose()
    {
        Transform step = StartAt(11);
        PaintCompleteChecker eaten = step.Find("finalFood").GetComponent<PaintCompleteChecker>();
        Transform drink = step.Find("drink/foodmask/foodRoot/food");
        Assert.True(step.Find("finalFood").gameObject.activeSelf);
        // Eight taps on a 4 × 2 grid over the food must eat at least 90% of it.
        foreach (float x in new[] { 0.4f, 1f, 1.6f, 2.2f })
        {
            foreach (float y in new[] { -0.55f, -0.05f })
            {
                Player.Tap(new Vector3(x, y, 0));
            }
        }
        Assert.True(eaten.Progress >= 0.9f);
        // Holding the drink for 2.6 s lowers it to a local y of −2.4 or below; 1 s after release
        // Eat Again appears.
        Player.Press(step.Find("drink").position);
        UnityPlayer.Run(2.6f);
        Player.Release();
        Assert.True(drink.localPosition.y <= -2.4f);
        UnityPlayer.Run(1f);
        Assert.True(Find("Canvas/GameUI/Btn_EatAgain").activeSelf);

        Player.Tap("Canvas/GameUI/Btn_EatAgain");
        UnityPlayer.Run(0.5f);
        // Eat Again resets the eaten progress and the drink level to zero.
        Assert.Equal(0f, eaten.Progress);
        Assert.Equal(0f, drink.localPosition.y);
        Next();
        UnityPlayer.Run(3f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        // Next counts one completed level and goes back to the choose scene.
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
        Assert.True(Logged("EnterModule: food1.0_select (interstitial asked)"));
    }
}
