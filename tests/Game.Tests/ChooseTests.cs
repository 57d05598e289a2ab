/*
 * Drives the dish-choosing scene through the shared GameTest helpers. Each test starts the scene,
 * advances simulated time with UnityPlayer, then checks buttons, sounds, log lines, the active
 * scene and saved counters. The first test follows the card bar's entry, a single accepted tap and
 * the load of the chosen dish. The second checks that a drag keeps the cards from being tapped,
 * and the theory covers when the rate-us layer opens and how the completed-level count is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooseTests : GameTest
{
    static GameObject Card(string name)
    {
        return GameObject.Find("Canvas/itemScroll/Content/" + name);
    }

    /// <summary>
    /// Reads only the omelette card's Button, so it reports the state of that one card.
    /// </summary>
    static bool CardsEnabled()
    {
        return Card("omelette").GetComponent<Button>().enabled;
    }

    [Fact]
    public void TheDishBarEntersThenATappedCardLoadsItsDishOnce()
    {
        // A one-object builder for the omelette scene lets the test see the scene load without
        // building the real dish.
        UnityPlayer.RegisterScene(MySceneManager.OmeletteScene, () => new GameObject("omelette root"));
        UnityPlayer.StartScene(MySceneManager.ChooseScene);
        // A non-default scale, so the later check can tell that the tapped card's animation ends
        // back at this scale and not at Vector3.one.
        Card("omelette").transform.localScale = new Vector3(1f, 0.8f, 1f);
        UnityPlayer.Frame();
        Assert.False(CardsEnabled());
        Assert.True(IsPlaying(SoundConfig.Vo_lets_start_beautiful_day));
        Assert.True(Logged("EnterModule: food1.0_select"));
        Assert.False(Logged("food1.0_select (interstitial asked)"));
        UnityPlayer.Run(1.5f);
        Assert.True(CardsEnabled());

        Player.Tap(Card("omelette"));
        // The second tap, on another card, must be ignored: only the omelette voice line plays.
        Player.Tap(Card("firedegg"));
        UnityPlayer.Run(0.6f);
        Assert.NotEqual(Vector3.one, Card("omelette").transform.localScale);
        Assert.True(IsPlaying(SoundConfig.Vo_omellette));
        Assert.False(IsPlaying(SoundConfig.Vo_fried_egg_bacon));
        UnityPlayer.Run(0.5f);
        Assert.Equal(new Vector3(1f, 0.8f, 1f), Card("omelette").transform.localScale);
        UnityPlayer.Run(1f);
        Assert.Equal(MySceneManager.OmeletteScene, ActiveScene);
    }

    [Fact]
    public void DraggingTheBarKeepsTheCardsFromBeingTapped()
    {
        UnityPlayer.StartScene(MySceneManager.ChooseScene);
        UnityPlayer.Run(1.5f);
        Vector3 card = Card("omelette").transform.position;
        Player.Press(card);
        // Moving 1.5 units sideways from the press makes this a drag, and the cards are disabled
        // while it lasts.
        Player.MoveTo(card + new Vector3(1.5f, 0, 0));
        Assert.False(CardsEnabled());
        Player.Release();

        UnityPlayer.Run(3f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        Assert.True(CardsEnabled());
        Assert.True(Card("omelette").transform.position.x > card.x);
    }

    [Theory]
    [InlineData(3, false, true)]
    [InlineData(3, true, false)]
    [InlineData(2, false, false)]
    public void RateUsOpensOnEveryThirdCompletedLevelUntilRated(int completed, bool rated, bool opens)
    {
        for (int i = 0; i < completed; i++)
        {
            UnlockManager.instance.SaveLvCompleteCount();
        }
        if (rated)
        {
            UnlockManager.instance.SaveRateused();
        }
        UnityPlayer.StartScene(MySceneManager.ChooseScene);
        UnityPlayer.Frame();

        Assert.Equal(opens, GameObject.Find("Canvas/RateusLayer(Clone)") != null);
        // Opening the scene clears the count only when it is a multiple of three, rated or not: 3
        // becomes 0, while 2 stays 2.
        Assert.Equal(completed % 3 == 0 ? 0 : completed, UnlockManager.instance.GetLvCompleteCount());
    }
}
