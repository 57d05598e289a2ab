/*
 * Plays the cornmeal dish scene step by step through the DishTest base, which is given the scene
 * name. Most tests jump straight to one step with OpenAt, then act with the pointer and check
 * ticked recipe rows, the active step and the container's food images. The first two tests cover
 * the screen lock: a watched video or an approved purchase lifts it, while an unpaid purchase
 * leaves it. The last test eats the finished dish and expects a return to the choose scene with
 * one completed level saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CornmealTests : DishTest
{
    public CornmealTests() : base(MySceneManager.CornmealScene)
    {
    }

    /// <summary>
    /// Opens the scene, lifts the lock by watching the video, hides step 0 and seeds the step's
    /// container before starting step n, so a test can begin mid-recipe. Each food name becomes a
    /// texture path with a zero position: OpenAt(2, "water2", "cornmeal0") adds
    /// "2corn_flakes_cut/water2.png" and "2corn_flakes_cut/cornmeal0.png" to step 2's pot.
    /// </summary>
    GameObject OpenAt(int n, params string[] foods)
    {
        Open();
        WatchVideo();
        Step(0).SetActive(false);
        // Steps below 7 hold their food in a "Pot" and later ones in a "Bowl": 3 gives the pot, 8
        // the bowl.
        Transform pot = Step(n).transform.Find(n < 7 ? "Pot" : "Bowl");
        foreach (string food in foods)
        {
            pot.GetComponent<Container>().m_foodTextureArr.Add("2corn_flakes_cut/" + food + ".png");
            pot.GetComponent<Container>().m_foodTexturePos.Add(Vector2.zero);
        }
        return Begin(n).gameObject;
    }

    [Fact]
    public void TheSceneStartsBehindItsLockWithTheRecipeAndOpensOnAWatchedVideo()
    {
        Open();
        Assert.True(Step(0).activeSelf);
        Assert.True(GameData.instance.isShowAd);
        Assert.True(Find("Canvas/GameUI/Btn_Home").activeSelf && Find("Canvas/GameUI/Btn_Menu").activeSelf);
        foreach (string row in new[] { MenuLayer.water500ml, MenuLayer.cornmeal500g, MenuLayer.sugar10g, MenuLayer.milk400ml })
        {
            Assert.True(Find("Canvas").transform.Find("MenuLayer/ingredientsGroup/" + row).gameObject.activeSelf);
        }
        Image screenLock = Find("Canvas/ScreenLock").GetComponent<Image>();
        Assert.True(screenLock.enabled);
        // Before the video the lock image is on and the mini shop layer is already open.
        Assert.NotNull(Find("Canvas/MiniShopLayer(Clone)"));

        WatchVideo();
        Assert.False(screenLock.enabled);
        // Waits out 43 seconds before tapping Play, the same wait the purchase test uses.
        UnityPlayer.Run(43f);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(1f);
        Assert.True(Step(1).activeSelf);
    }

    [Fact]
    public void AnUnpaidPackLeavesTheLockWhoseTapReopensTheShopAndAPaidPackLiftsIt()
    {
        Open();
        // The food pack is bought but not approved, so closing the shop leaves the lock in place
        // and Play stays on step 0.
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/btnFood");
        UnityPlayer.Run(2.1f);
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/btnClose");
        UnityPlayer.Run(43f);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(1f);
        Assert.True(Step(0).activeSelf);
        Assert.True(Find("Canvas/ScreenLock").GetComponent<Image>().enabled);

        Player.Tap("Canvas/ScreenLock");
        UnityPlayer.Run(0.5f);
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/btnFood");
        // Approving the pending purchase before the 2.1 second wait is what lifts the lock this
        // time.
        PluginManager.Instance.ApprovePendingPurchase();
        UnityPlayer.Run(2.1f);
        Assert.False(Find("Canvas/ScreenLock").GetComponent<Image>().enabled);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(1f);
        Assert.True(Step(1).activeSelf);
    }

    /// <summary>
    /// Strips the "2corn_flakes_cut/" folder from each URL: "2corn_flakes_cut/water2.png" becomes
    /// "water2.png". URLs from any other folder keep their full path, as the sugar in step 2 shows.
    /// </summary>
    static string[] Foods(int step, string holder)
    {
        return Item(step, holder).GetComponent<Container>().GetFoodURL().ConvertAll(url => url.Replace("2corn_flakes_cut/", "")).ToArray();
    }

    [Fact]
    public void Step1PoursTheKettleAndTheCornmealIntoThePot()
    {
        OpenAt(1);
        Hold(Item(1, "Kettle"), new Vector3(-0.7f, -1, 0));
        Player.Release();
        Hold(Item(1, "CornMeal"), new Vector3(0.6f, -1, 0));
        Player.Release();
        UnityPlayer.Run(5f);
        Assert.True(Ticked(MenuLayer.water500ml) && Ticked(MenuLayer.cornmeal500g));
        UnityPlayer.Run(3f);
        Assert.True(Step(2).activeSelf);
        // The expected order lists cornmeal before water, though the kettle was dropped first.
        Assert.Equal(new[] { "cornmeal0.png", "water2.png" }, Foods(2, "Pot"));
    }

    [Fact]
    public void Step1WaitsForBothPoursAndADropBesideThePotFliesHome()
    {
        GameObject step = OpenAt(1);
        Vector3 home = Item(1, "CornMeal").transform.position;
        // The point (3.5, -2.5) is away from the pot, so within half a second the cornmeal is back
        // where it started.
        Hold(Item(1, "CornMeal"), new Vector3(3.5f, -2.5f, 0));
        Player.Release();
        UnityPlayer.Run(0.5f);
        Assert.Equal(home, Item(1, "CornMeal").transform.position);
        Hold(Item(1, "Kettle"), new Vector3(-0.7f, -1, 0));
        Player.Release();
        UnityPlayer.Run(8f);
        // With only the kettle poured, eight seconds pass and step 1 stays open: the step needs
        // both pours, and the missed cornmeal row stays unticked.
        Assert.True(step.activeSelf);
        Assert.Equal(new[] { "water2.png" }, Foods(1, "Pot"));
        Assert.False(Ticked(MenuLayer.cornmeal500g));
    }

    [Fact]
    public void Step2SpoonsTheSugarInAndHandsThePotOn()
    {
        OpenAt(2, "water2", "cornmeal0");
        Hold(Item(2, "Spoon"), new Vector3(1, -1.5f, 0));
        Player.Release();
        UnityPlayer.Run(5f);
        Assert.True(Ticked(MenuLayer.sugar10g));
        UnityPlayer.Run(2f);
        Assert.True(Step(3).activeSelf);
        // The sugar image comes from another dish's folder, so Foods leaves its path whole.
        Assert.Equal(new[] { "water2.png", "cornmeal0.png", "5Chocolate_Croissant_cut/2-3/bowl_sugar.png" }, Foods(3, "Pot"));
    }

    [Fact]
    public void Step3StirsUntilTheSliderIsFull()
    {
        OpenAt(3, "water2", "cornmeal0");
        Hold(Item(3, "Agitator"), new Vector3(0, -1.5f, 0));
        Transform slider = Find("Canvas/progressSlider1").transform;
        // Nine seconds of stirring give the first star and swap the pot's images for the single
        // "cornmeal2.png"; eight more fill the slider.
        UnityPlayer.Run(9f);
        Assert.True(slider.Find("Star1").gameObject.activeSelf);
        Assert.False(slider.Find("Star2").gameObject.activeSelf);
        Assert.Equal(new[] { "cornmeal2.png" }, Foods(3, "Pot"));
        UnityPlayer.Run(8f);
        Player.Release();
        UnityPlayer.Run(1f);
        Assert.False(slider.gameObject.activeSelf);
        Assert.True(Step(4).activeSelf);
    }

    [Fact]
    public void Step3StirsOnlyWhileTheAgitatorIsOverThePot()
    {
        OpenAt(3, "water2", "cornmeal0");
        Hold(Item(3, "Agitator"), new Vector3(0, -1.5f, 0));
        UnityPlayer.Run(4f);
        Player.MoveTo(new Vector3(3, 2, 0));
        Slider slider = Find("Canvas/progressSlider1").GetComponent<Slider>();
        // Progress is taken after the agitator has left the pot; ten more seconds away must leave
        // it unchanged, and two seconds back over the pot must raise it.
        float stirred = slider.normalizedValue;
        UnityPlayer.Run(10f);
        Assert.Equal(stirred, slider.normalizedValue);
        Player.MoveTo(new Vector3(0, -1.5f, 0));
        UnityPlayer.Run(2f);
        Assert.True(slider.normalizedValue > stirred);
        Player.Release();
    }

    [Fact]
    public void Step4BoilsTenSecondsThenNextGoesOn()
    {
        OpenAt(4);
        UnityPlayer.Run(2f);
        // After two of the ten boiling seconds one star shows, the second does not, and there is
        // no Next button yet.
        Assert.True(Find("Canvas/progressSlider/Star1") != null && Find("Canvas/progressSlider/Star2") == null);
        Assert.Null(Find("Canvas/GameUI/Btn_Next"));
        UnityPlayer.Run(8f);
        Assert.Equal(new[] { "cornmeal6.png" }, Foods(4, "Pot"));
        // By ten seconds the gas is off and the progress slider is gone.
        Assert.False(Item(4, "gas").activeSelf || Find("Canvas/progressSlider") != null);
        Next();
        Assert.True(Step(5).activeSelf);
    }

    [Fact]
    public void Step5LiftsTheCornflakeIntoTheColander()
    {
        OpenAt(5);
        Hold(Item(5, "Spatula"), new Vector3(-1.5f, -1.5f, 0));
        Player.Release();
        UnityPlayer.Run(5f);
        // The cornflake ends offset from the colander by (-1.2, 1, 0).
        Assert.Equal(Item(5, "colander").transform.position + new Vector3(-1.2f, 1, 0), Item(5, "cornflake").transform.position);
        UnityPlayer.Run(1f);
        Assert.True(Step(6).activeSelf);
    }

    [Fact]
    public void Step6SmashesTheCornflakeThenNextGoesOn()
    {
        OpenAt(6);
        Hold(Item(6, "Spatula"), new Vector3(-1.3f, 1.5f, 0));
        Player.MoveTo(new Vector3(-1.3f, -0.12f, 0));
        Player.MoveTo(new Vector3(-0.3f, -0.12f, 0), 10);
        float progress = Item(6, "cornflake").GetComponent<PaintCompleteChecker>().Progress;
        // Half a sweep across the colander leaves progress between 0.3 and 0.7, with the food
        // lifted above -2 and crumbs spawned, and still no Next button.
        Assert.InRange(progress, 0.3f, 0.7f);
        Assert.True(Item(6, "colander/food").transform.localPosition.y > -2f);
        Assert.Null(Find("Canvas/GameUI/Btn_Next"));
        Assert.NotNull(Step(6).transform.Find("colander/crumb(Clone)"));
        Player.MoveTo(new Vector3(1.3f, -0.12f, 0), 16);
        Player.Release();
        // Once the sweep is done and released, the food is back at local y 0.
        Assert.Equal(0, Item(6, "colander/food").transform.localPosition.y);
        UnityPlayer.Run(1f);
        Assert.Null(Step(6).transform.Find("Spatula"));
        Next();
        Assert.True(Step(7).activeSelf);
    }

    [Fact]
    public void Step7TapsTheColanderToPourIntoTheBowl()
    {
        OpenAt(7);
        Player.Tap(Item(7, "colander"));
        UnityPlayer.Run(7f);
        Assert.Null(Step(7).transform.Find("colander"));
        Assert.Equal(new[] { "cornflake2.png" }, Foods(7, "Bowl"));
        Next();
        Assert.True(Step(8).activeSelf);
        Assert.Equal(new[] { "cornflake2.png" }, Foods(8, "Bowl"));
    }

    [Fact]
    public void Step8PoursTheMilkIntoTheBowl()
    {
        OpenAt(8, "cornflake2");
        Hold(Item(8, "Milk"), new Vector3(-0.5f, -0.8f, 0));
        Player.Release();
        UnityPlayer.Run(5f);
        Assert.True(Ticked(MenuLayer.milk400ml));
        UnityPlayer.Run(2f);
        Assert.Equal(new[] { "cornflake3.png" }, Foods(8, "Bowl"));
        Next();
        Assert.True(Step(9).activeSelf);
    }

    [Fact]
    public void Step9DecoratesWithTheBarsResetsAndNextGoesOn()
    {
        OpenAt(9);
        Transform deco = Find("GameLayer/deco").transform;
        Player.Tap("Canvas/candyScroll/1");
        Assert.True(Find("Canvas/candyScroll/1/right").activeSelf);
        Player.Tap(Item(9, "food"));
        Assert.Equal("4Waffles_cut/10-11/candies/1.png", deco.GetChild(0).GetComponent<DynamicAsset>().url);
        // This point places no candy, so the deco keeps its single child.
        Player.Tap(new Vector3(1.8f, -1, 0));
        Assert.Equal(1, deco.childCount);
        UnityPlayer.Run(1f);
        Player.Tap("Canvas/toggleGroup/sprincle");
        UnityPlayer.Run(0.5f);
        Player.Tap("Canvas/sprincleScroll/2");
        Player.Tap(new Vector3(1.8f, -1, 0));
        // Yet the same point adds sprinkles: one candy plus seven sprinkles makes eight children,
        // and index 7 holds a sprinkle.
        Assert.Equal(8, deco.childCount);
        Assert.Equal("4Waffles_cut/10-11/sprinkles/sprinkles2.png", deco.GetChild(7).GetComponent<DynamicAsset>().url);

        Player.Tap("Canvas/GameUI/Btn_Reset");
        UnityPlayer.Run(0.5f);
        Assert.Equal(0, deco.childCount);
        Next();
        Assert.False(Find("Canvas/toggleGroup") != null || Find("Canvas/GameUI/Btn_Reset") != null);
        Assert.True(Step(10).activeSelf);
    }

    /// <summary>
    /// Presses on the spoon, moves it to 0.88 below the named spot in one move, releases and waits
    /// 2.6 seconds for the bite to finish.
    /// </summary>
    static void Eat(string spot)
    {
        Player.Press(Item(10, "Spoon").transform.position);
        Player.MoveTo(Item(10, spot).transform.position - new Vector3(0, 0.88f, 0), 1);
        Player.Release();
        UnityPlayer.Run(2.6f);
    }

    [Fact]
    public void Step10EatsFiveSpoonfulsEatsAgainAndNextSavesTheLevel()
    {
        OpenAt(10);
        Assert.True(Item(10, "finalFood").activeSelf);
        PaintCompleteChecker bites = Item(10, "finalFood").GetComponent<PaintCompleteChecker>();
        Eat("pos1");
        float bite = bites.Progress;
        Eat("pos1");
        // A second bite at the same spot adds nothing, and Eat again is not offered yet.
        Assert.Equal(bite, bites.Progress);
        Assert.Null(Find("Canvas/GameUI/Btn_EatAgain"));
        for (int i = 2; i <= 5; i++)
        {
            Eat("pos" + i);
        }
        // Five different spots give more than three times the first bite's progress and bring up
        // Eat again and Next.
        Assert.True(bites.Progress > 3 * bite);
        Assert.True(Find("Canvas/GameUI/Btn_EatAgain") != null && Find("Canvas/GameUI/Btn_Next") != null);

        Player.Tap("Canvas/GameUI/Btn_EatAgain");
        UnityPlayer.Run(1f);
        Assert.Null(Find("Canvas/GameUI/Btn_EatAgain"));
        // Eat again clears the bites to 0 and hides its own button; eating still works afterwards.
        Assert.Equal(0, bites.Progress);
        Eat("pos3");
        Assert.True(bites.Progress > 0);
        Next();
        UnityPlayer.Run(2f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        // Finishing the dish saves exactly one completed level.
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
    }
}
