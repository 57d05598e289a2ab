/*
 * Plays the fried egg and bacon scene step by step, from the recipe screen through molds, butter,
 * eggs, seasoning, frying, lifting, bacon and eating. Each test jumps straight to the step it
 * covers with Open<T>, which skips the intro, activates that step and can preset its mold choice.
 * The helpers At, Active, NextShown, Crack, Lift and Bite wrap the drags, taps and waits the steps
 * repeat. Tests follow the chosen mold through the selectMold field of later steps, and check the
 * menu ticks, the sounds playing and the food layers in each Container.
 */
using Module3_FriedEggsScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FriedEggsTests : DishTest
{
    public FriedEggsTests() : base(MySceneManager.FriedEggsScene, 0f, 0.5f)
    {
    }

    static Vector3 At(string path)
    {
        return Item(path).transform.position;
    }

    static bool Active(string step)
    {
        return Item(step).activeSelf;
    }

    /// <summary>
    /// Btn_Next counts as shown only when it is found and its x is below 5, so a button still slid
    /// out to the right counts as hidden.
    /// </summary>
    static bool NextShown
    {
        get
        {
            GameObject next = GameObject.Find("Canvas/GameUI/Btn_Next");
            return next != null && next.transform.position.x < 5f;
        }
    }

    void Open<T>(int mold = 3) where T : StepBase
    {
        SkipIntro();
        T step = Steps.Find(typeof(T).Name).GetComponent<T>();
        // GetField with no binding flags finds only public fields; a step without a public
        // selectMold is just activated with no mold preset, and the default mold is 3.
        System.Reflection.FieldInfo field = typeof(T).GetField("selectMold");
        if (field != null)
        {
            field.SetValue(step, mold);
        }
        // Activating the step and running 3 units lets its entry animation finish before the test
        // drives it.
        step.gameObject.SetActive(true);
        UnityPlayer.Run(3f);
    }

    [Fact]
    public void TheSceneStartsAtStep0WithTheRecipeAndNoLockThenStartGoesToTheMolds()
    {
        Open();
        Assert.True(Active("Step0"));
        Assert.True(GameData.instance.isShowAd);
        Assert.True(Logged("EnterModule: food1.0_core_friedeggandbacon"));
        Assert.True(Logged("======request===False"));
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_Home").activeSelf);
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_Menu").activeSelf);
        Image screenLock = GameObject.Find("Canvas/ScreenLock").GetComponent<Image>();
        Assert.False(screenLock.enabled);
        foreach (string message in new[] { "event_unlock_food", "event_unlock_all", "event_unlock_friedegg" })
        {
            // The lock is switched back on before each message so each unlock message is checked
            // on its own, not left off by the one before.
            screenLock.enabled = true;
            Messenger.DispatchEvent(message, 3);
            Assert.False(screenLock.enabled);
        }

        Player.Tap("Canvas/GameUI/Btn_Menu");
        UnityPlayer.Run(0.5f);
        Transform rows = GameObject.Find("Canvas/MenuLayer/ingredientsGroup").transform;
        Assert.Equal(new[] { "butter50g", "eggx2", "salt5g", "blackpepper5g", "bacon20g" },
            new[] { rows.GetChild(0).name, rows.GetChild(1).name, rows.GetChild(2).name, rows.GetChild(3).name, rows.GetChild(4).name });
        Player.Tap("Canvas/MenuLayer/btnClose");

        // This wait covers Step0's ingredient animation before Start is tapped, as in the module
        // test of the framework.
        UnityPlayer.Run(43f);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(1.5f);
        Assert.True(Active("Step1"));
        Assert.True(GameObject.Find("Canvas/moldScroll").activeSelf);
    }

    [Fact]
    public void Step1PicksALockedMoldOnlyOnceItsAdIsWatchedThenNextGoesToStep2()
    {
        Open<Step1>();
        Transform items = GameObject.Find("Canvas/moldScroll/Content").transform;
        // Mold 5 carries no reward icon while mold 6 is locked; the first tap on mold 6 selects
        // nothing, so Step3's selectMold stays 0 and Next stays hidden.
        Assert.Null(items.Find("5/rewardIcon"));
        GameObject mold = items.Find("6").gameObject;
        Player.Tap(mold);
        UnityPlayer.Run(0.5f);
        Assert.False(NextShown);
        Assert.NotNull(mold.transform.Find("rewardIcon/lockImg"));
        Assert.Equal(0, Item("Step3").GetComponent<Step3>().selectMold);

        // The second tap starts a reward ad; ApprovePendingRewardAd returning true shows one was
        // pending, and approving it removes the lock and plays the unlock sound without selecting
        // the mold yet.
        Player.Tap(mold);
        Assert.True(PluginManager.Instance.ApprovePendingRewardAd());
        UnityPlayer.Frame();
        Assert.Null(mold.transform.Find("rewardIcon/lockImg"));
        Assert.True(IsPlaying(SoundConfig.Sound_Unlock));
        Assert.False(NextShown);

        // Only the third tap selects mold 6, shows its preview and Next; after Next, Step3
        // receives 6 and the mold scroll is gone.
        Player.Tap(mold);
        UnityPlayer.Run(0.5f);
        Assert.True(NextShown);
        Assert.Equal("3FriedEggsBacon_cut/choose/6.png", Item("Step1/mold").GetComponent<DynamicAsset>().url);
        Next();
        Assert.True(Active("Step2"));
        Assert.False(Active("Step1"));
        Assert.Equal(6, Item("Step3").GetComponent<Step3>().selectMold);
        Assert.Null(GameObject.Find("Canvas/moldScroll"));

        // Reopening Step1 shows mold 6 with no reward icon at all, so the unlock outlasts the
        // step.
        Open<Step1>();
        Assert.Null(GameObject.Find("Canvas/moldScroll/Content/6/rewardIcon"));
    }

    [Fact]
    public void Step2MeltsTheButterDroppedInThePotThenGoesToStep3()
    {
        Open<Step2>();
        Player.Drag(At("Step2/Butter"), At("Step2/Pot"));
        UnityPlayer.Run(4f);
        Assert.True(Active("Step3"));
        Assert.Equal(new[] { "3FriedEggsBacon_cut/make1/pan_butter0.png" }, Item("Step2/Pot").GetComponent<Container>().GetFoodURL());
        Assert.True(Ticked(MenuLayer.butter50g));
    }

    /// <summary>
    /// Drops the egg on the pot, waits for it to settle, then taps it to crack it and waits for the
    /// crack to finish.
    /// </summary>
    static void Crack(string egg)
    {
        Player.Drag(At("Step3/" + egg), At("Step3/Pot"));
        UnityPlayer.Run(1f);
        Player.Tap(Item("Step3/" + egg));
        UnityPlayer.Run(4f);
    }

    [Fact]
    public void Step3CracksEachEggDroppedOnThePotIntoTheMoldsThenGoesToStep4()
    {
        Open<Step3>();
        // Eggs fill the molds in the order they are cracked, not by name: Egg2 goes first into
        // mold1, and Egg1 then fills mold2 and moves the game on to Step4.
        Crack("Egg2");
        Assert.Null(Steps.Find("Step3/Egg2"));
        Assert.Equal(new[] { "3FriedEggsBacon_cut/make1/3/egg1.png" }, Item("Step3/mold1").GetComponent<Container>().GetFoodURL());
        Assert.True(Active("Step3"));
        Crack("Egg1");
        Assert.Equal(new[] { "3FriedEggsBacon_cut/make1/3/egg1.png" }, Item("Step3/mold2").GetComponent<Container>().GetFoodURL());
        Assert.True(Active("Step4"));
        Assert.True(Ticked(MenuLayer.eggx2));
        Assert.Equal(3, Item("Step4").GetComponent<Step4>().selectMold);
    }

    [Fact]
    public void Step4ShakesSaltAndPepperOverThePotThenGoesToStep5()
    {
        // With mold 7 the second mold is hidden. The pot's first layer is butter even though Step2
        // was skipped, so Step4 sets up that layer itself.
        Open<Step4>(7);
        Assert.False(Item("Step4/mold2").activeSelf);
        Player.Drag(At("Step4/Salt"), At("Step4/Pot"));
        Player.Drag(At("Step4/Pepper"), At("Step4/Pot"));
        UnityPlayer.Run(3f);
        Assert.True(IsPlaying(SoundConfig.Sound_salt_shaker));
        Assert.Equal(new[] { "3FriedEggsBacon_cut/make1/pan_butter0.png", "3FriedEggsBacon_cut/make1/pan_salt.png", "3FriedEggsBacon_cut/make1/pan_pepper1.png" },
            Item("Step4/Pot").GetComponent<Container>().GetFoodURL());
        // 5 more units end the shaker sound and move on to Step5, which still carries mold 7.
        UnityPlayer.Run(5f);
        Assert.False(IsPlaying(SoundConfig.Sound_salt_shaker));
        Assert.True(Active("Step5"));
        Assert.True(Ticked(MenuLayer.salt5g) && Ticked(MenuLayer.blackpepper5g));
        Assert.Equal(7, Item("Step5").GetComponent<Step5>().selectMold);
    }

    [Fact]
    public void Step5FriesTheEggsForTenSecondsThenNextGoesToStep6()
    {
        Open<Step5>();
        Assert.True(IsPlaying(SoundConfig.Sound_frying_food));
        Assert.True(Item("Step5/fire").activeSelf);
        Assert.True(Item("Step5/Progress/Star1").activeSelf);
        Assert.False(NextShown);
        // The 3 units spent in Open plus these 8 end the frying: Next appears, the sound stops,
        // the progress bar hides and mold2 shows its fried egg.
        UnityPlayer.Run(8f);
        Assert.True(NextShown);
        Assert.False(IsPlaying(SoundConfig.Sound_frying_food));
        Assert.False(Item("Step5/Progress").activeSelf);
        Assert.Equal(new[] { "3FriedEggsBacon_cut/make2/3.png" }, Item("Step5/mold2").GetComponent<Container>().GetFoodURL());
        Next();
        Assert.True(Active("Step6"));
        Assert.Equal(3, Item("Step6").GetComponent<Step6>().selectMold);
    }

    static void Lift(string step, string tool, string food)
    {
        // Drags the tool from where it rests onto the food and waits 4.6 units for the lift
        // animation.
        Player.Drag(At(step + "/" + tool), At(step + "/" + food));
        UnityPlayer.Run(4.6f);
    }

    [Fact]
    public void Step6LiftsEachFriedEggOntoThePlateWithTheShovelThenNextGoesToStep7()
    {
        Open<Step6>();
        Lift("Step6", "Shovel", "friedegg2");
        Assert.False(NextShown);
        Lift("Step6", "Shovel", "friedegg1");
        Assert.True(NextShown);
        Assert.Null(Steps.Find("Step6/Shovel"));
        Vector3 plate = At("Step6/plate");
        // Eggs are placed by name at 0.8 either side of the plate, whatever order they were lifted
        // in, and the shovel is removed after the last one.
        Assert.Equal(plate + new Vector3(-0.8f, 0), At("Step6/friedegg1"));
        Assert.Equal(plate + new Vector3(0.8f, 0), At("Step6/friedegg2"));
        // Step8 already holds mold 3 here, so the choice skips ahead past Step7.
        Assert.Equal(3, Item("Step8").GetComponent<Step8>().selectMold);
        Next();
        Assert.True(Active("Step7"));
    }

    [Fact]
    public void Step7FriesBothBaconStripsPutInThePanThenLiftsThemOntoThePlate()
    {
        Open<Step7>();
        // The first two lifts carry the bacon into the pan, which lights the fire, starts the
        // progress bar and ticks bacon20g on the menu.
        Lift("Step7", "Clip", "bacon1");
        Lift("Step7", "Clip", "bacon2");
        Assert.True(Item("Step7/fire").activeSelf);
        Assert.True(Item("Step7/Progress").activeSelf);
        Assert.True(Ticked(MenuLayer.bacon20g));
        // After frying, the Clip is enabled again, so the same Lift calls now carry each strip
        // from the pan to the plate, with bacon2 ending 0.3 above the plate.
        UnityPlayer.Run(11f);
        Assert.False(Item("Step7/fire").activeSelf);
        Assert.Equal("3FriedEggsBacon_cut/make3/bacon5_2.png", Item("Step7/bacon2").GetComponent<DynamicAsset>().url);
        Assert.True(Item("Step7/Clip").GetComponent<MySpriteDrag>().enabled);

        Lift("Step7", "Clip", "bacon1");
        Assert.False(NextShown);
        Lift("Step7", "Clip", "bacon2");
        Assert.True(NextShown);
        Assert.Equal(At("Step7/plate") + new Vector3(0, 0.3f), At("Step7/bacon2"));
        Next();
        Assert.True(Active("Step8"));
    }

    [Fact]
    public void Step8MovesBothBaconStripsOntoTheBigPlateThenNextGoesToStep9()
    {
        // Mold 5 hides friedegg2 here, and bacon2 lands 0.7 below the big plate.
        Open<Step8>(5);
        Assert.False(Item("Step8/friedegg2").activeSelf);
        Lift("Step8", "Clip", "bacon1");
        Assert.False(NextShown);
        Lift("Step8", "Clip", "bacon2");
        Assert.True(NextShown);
        Assert.Equal(At("Step8/bigPlate") + new Vector3(0, -0.7f), At("Step8/bacon2"));
        Next();
        Assert.True(Active("Step9"));
        Assert.Equal(5, Item("Step9").GetComponent<Step9>().selectMold);
    }

    /// <summary>
    /// Taps a grid of 3 rows (y = -1.1, -0.6, -0.1) by 8 columns (x = -1.75 to 1.75 in steps of
    /// 0.5), at most 24 bites, stopping as soon as the eaten progress reaches the target.
    /// </summary>
    static void Bite(float progress)
    {
        PaintCompleteChecker checker = Item("Step9/finalFood1").GetComponent<PaintCompleteChecker>();
        for (float y = -1.1f; y < 0.2f && checker.Progress < progress; y += 0.5f)
        {
            for (float x = -1.75f; x < 2f && checker.Progress < progress; x += 0.5f)
            {
                Player.Tap(new Vector3(x, y, 0));
            }
        }
        UnityPlayer.Run(0.5f);
    }

    [Fact]
    public void Step9EatsTheLoadedFoodBiteByBiteThenEatAgainAndNextSaveTheLevel()
    {
        Open<Step9>();
        Assert.True(Item("Step9/finalFood1").activeSelf);
        Assert.False(Item("Step9/friedegg1").activeSelf);
        Assert.False(NextShown);
        // A tap at (-3.5, 2) lies off the food and leaves the progress at 0.
        Player.Tap(new Vector3(-3.5f, 2, 0));
        Assert.Equal(0f, Item("Step9/finalFood1").GetComponent<PaintCompleteChecker>().Progress);
        Bite(0.5f);
        Assert.False(NextShown);
        Bite(1f);
        Assert.True(NextShown);
        Assert.True(GameObject.Find("Canvas/GameUI/Btn_EatAgain").activeSelf);

        // Eat Again resets the progress to 0 and hides its own button, and eating starts over.
        Player.Tap("Canvas/GameUI/Btn_EatAgain");
        UnityPlayer.Run(1f);
        Assert.Equal(0f, Item("Step9/finalFood1").GetComponent<PaintCompleteChecker>().Progress);
        Assert.Null(GameObject.Find("Canvas/GameUI/Btn_EatAgain"));
        Bite(0.2f);
        Assert.True(Item("Step9/finalFood1").GetComponent<PaintCompleteChecker>().Progress > 0f);

        // Next leaves for the choose scene and counts one completed level.
        Next();
        UnityPlayer.Run(0.5f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
    }

    [Fact]
    public void OneEggIsCrackedAtATimeAndADropBesideThePotFliesBack()
    {
        Open<Step3>();
        Vector3 home = At("Step3/Egg2");
        // An egg dropped at (0, 2.5), off the pot, flies back to within 0.01 of its start.
        Player.Drag(home, new Vector3(0, 2.5f, 0));
        UnityPlayer.Run(1f);
        Assert.True(Vector3.Distance(home, At("Step3/Egg2")) < 0.01f);

        Player.Drag(At("Step3/Egg1"), At("Step3/Pot"));
        UnityPlayer.Run(1f);
        // With Egg1 already on the pot, Egg2 dropped there also flies back, and tapping it does
        // nothing: only Egg1 cracks and mold1 holds a single egg.
        Player.Drag(home, At("Step3/Pot"));
        UnityPlayer.Run(1f);
        Assert.True(Vector3.Distance(home, At("Step3/Egg2")) < 0.01f);
        Player.Tap(Item("Step3/Egg2"));
        Player.Tap(Item("Step3/Egg1"));
        UnityPlayer.Run(4f);
        Assert.Null(Steps.Find("Step3/Egg1"));
        Assert.NotNull(Steps.Find("Step3/Egg2"));
        Assert.Single(Item("Step3/mold1").GetComponent<Container>().GetFoodURL());
    }

    [Fact]
    public void ALargeMoldMakesOneEggThatIsLiftedAloneAndEatenAsOneDish()
    {
        // With mold 7 there is a single egg, which lands exactly on the plate; Step9 then uses
        // finalFood2 and eatArea3 in place of finalFood1 and eatArea1.
        Open<Step6>(7);
        Assert.False(Item("Step6/friedegg2").activeSelf);
        Lift("Step6", "Shovel", "friedegg1");
        Assert.True(NextShown);
        Assert.Equal(At("Step6/plate"), At("Step6/friedegg1"));

        Open<Step9>(7);
        Assert.True(Item("Step9/finalFood2").activeSelf);
        Assert.False(Item("Step9/finalFood1").activeSelf);
        Assert.True(Item("Step9/eatArea3").activeSelf);
        Assert.False(Item("Step9/eatArea1").activeSelf);
    }
}
