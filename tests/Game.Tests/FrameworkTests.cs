/*
 * Exercises the shared game framework by building small scenes in code and driving them with taps,
 * drags and timed runs of the player. The pieces covered are a step-based module with its menu of
 * ingredients, the guide fingers, drag and hover events on kitchen tools, pouring, and the food
 * layers of a container. OpenModule and OpenKitchen each register a scene builder, start that
 * scene and run it briefly. OpenKitchen also stores the bowl and tool in m_bowl and m_tool, so
 * kitchen tests call it before touching those fields. Objects are located by hierarchy path, so a
 * renamed or reparented object fails as a null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : GameTest
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so a null here means the object is inactive or
    /// destroyed; the step tests rely on this to tell which step is showing.
    /// </summary>
    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    static void OpenModule()
    {
        // Step1 is built active, yet the first test expects it hidden after start-up, so that
        // assertion checks that the module itself hides later steps.
        UnityPlayer.RegisterScene("Module", () =>
        {
            WaffleController module = Scenes.NewModule<WaffleController>(4, -1, MenuLayer.eggx2, MenuLayer.sugar10g, MenuLayer.flour300g);
            Scenes.NewStep0(module, "egg", "sugar", "flour");
            Scenes.NewStep(module, "Step1").gameObject.SetActive(true);
        });
        UnityPlayer.StartScene("Module");
        UnityPlayer.Run(0.5f);
    }

    [Fact]
    public void AModuleStartsAtStep0WithHomeAndMenuShown()
    {
        OpenModule();
        Assert.True(Find("Module/Steps/Step0").activeSelf);
        Assert.Null(Find("Module/Steps/Step1"));
        Assert.True(Find("Canvas/GameUI/Btn_Home").activeSelf);
        Assert.True(Find("Canvas/GameUI/Btn_Menu").activeSelf);
        Assert.False(Find("Canvas/ScreenLock").GetComponent<Image>().enabled);
        Assert.True(GameData.instance.isShowAd);
    }

    [Fact]
    public void Step0BringsTheIngredientsRoundThenStartGoesToStep1()
    {
        OpenModule();
        UnityPlayer.Run(2f);
        Vector3 egg = Find("Module/Steps/Step0/egg").transform.position;
        Assert.Equal(2.3f, Vector3.Distance(egg, Vector3.zero), 2);
        Assert.Equal(new Vector3(10, 0, 0), Find("Module/Steps/Step0/flour").transform.position);
        Assert.Null(Find("Canvas/GameUI/Btn_Play"));

        // After 2 units only the egg had arrived while the flour was still at x = 10; the extra 41
        // units let every ingredient settle at 2.3 from the origin before Start is tapped.
        UnityPlayer.Run(41f);
        foreach (string item in new[] { "egg", "sugar", "flour" })
        {
            Assert.Equal(2.3f, Vector3.Distance(Find("Module/Steps/Step0/" + item).transform.position, Vector3.zero), 2);
        }
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(0.5f);
        Assert.True(Find("Module/Steps/Step1").activeSelf);
        Assert.Null(Find("Module/Steps/Step0"));
        Assert.Null(Find("Canvas/GameUI/Btn_Play"));
    }

    [Fact]
    public void TheMenuOpensTicksFinishedIngredientsAndCloses()
    {
        OpenModule();
        Player.Tap("Canvas/GameUI/Btn_Menu");
        UnityPlayer.Run(0.5f);
        MenuLayer menu = Find("Canvas/MenuLayer").GetComponent<MenuLayer>();
        // MakeFinish answers true for sugar10g, which was passed to NewModule, and false for
        // milk300ml, which was not; only the ticked row's "right" mark turns on.
        Assert.True(menu.MakeFinish(MenuLayer.sugar10g));
        Assert.False(menu.MakeFinish(MenuLayer.milk300ml));
        UnityPlayer.Run(0.1f);
        Assert.True(menu.transform.Find("ingredientsGroup/sugar10g/right").gameObject.activeSelf);
        Assert.False(menu.transform.Find("ingredientsGroup/eggx2/right").gameObject.activeSelf);
        // A menu button scale below 1 one tick later shows it has started a bounce.
        Assert.True(Find("Canvas/GameUI/Btn_Menu").transform.localScale.x < 1f);

        Player.Tap("Canvas/MenuLayer/btnClose");
        UnityPlayer.Run(0.5f);
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void GuidesShowWhereTheyPointAndGoWhenRemoved()
    {
        OpenModule();
        GuideManager.Instance.ShowGuideMove(new Vector3(-2, 0, 0), new Vector3(2, 0, 0));
        GuideManager.Instance.ShowGuideTouch(new Vector3(1, 1, 0));
        UnityPlayer.Run(0.5f);
        Transform guides = Find("[Guide]").transform;
        Assert.NotNull(guides.Find("finger_move"));
        Assert.NotNull(guides.Find("finger_touch"));

        GuideManager.Instance.RemoveGuideTouch();
        // Unity destroys objects at the end of a frame, so a frame must pass before the removed
        // finger disappears from the hierarchy.
        UnityPlayer.Frame();
        Assert.Null(guides.Find("finger_touch"));
        GuideManager.Instance.RemoveAllGuides();
        UnityPlayer.Frame();
        Assert.Equal(0, guides.childCount);
    }

    [Fact]
    public void AGuideRemovedByIndexLeavesRoomForAnother()
    {
        OpenModule();
        // Two touch guides, one removed by index 0, then a third added: 2 - 1 + 1 leaves two
        // children under "[Guide]".
        GuideManager.Instance.ShowGuideTouch(new Vector3(-1, 0, 0), false);
        GuideManager.Instance.ShowGuideTouch(new Vector3(1, 0, 0), false);
        GuideManager.Instance.RemoveGuideTouch(0);
        GuideManager.Instance.ShowGuideTouch(new Vector3(0, 1, 0), false);
        UnityPlayer.Frame();
        Assert.Equal(2, Find("[Guide]").transform.childCount);
    }

    /// <summary>
    /// Gives the sprite a square BoxCollider2D of side size, so hits and overlaps follow that
    /// square rather than the texture.
    /// </summary>
    static GameObject Sprite(string name, Vector3 pos, float size)
    {
        SpriteRenderer sr = Scenes.NewSprite(name, null, pos.x, pos.y, "tool/" + name);
        sr.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * size;
        return sr.gameObject;
    }

    GameObject m_tool;
    GameObject m_bowl;

    void OpenKitchen()
    {
        UnityPlayer.RegisterScene("Kitchen", () =>
        {
            Scenes.NewCamera();
            // A 2-unit bowl at the origin covers -1 to 1 on each axis; the drop tests use this to
            // place the tool inside or outside it.
            m_bowl = Sprite("Bowl", Vector3.zero, 2);
            m_bowl.AddComponent<PourLogic>();
            m_bowl.AddComponent<Container>().m_foodTextureArr = new List<string> { "bowl/egg.png" };
            m_bowl.GetComponent<Container>().m_foodTexturePos = new List<Vector2> { Vector2.zero };
            m_tool = Sprite("Agitator", new Vector3(-3, 0, 0), 1);
            m_tool.AddComponent<MySpriteDrag>();
            m_tool.AddComponent<MixLogic>();
            m_tool.AddComponent<PourTool>().target = m_bowl;
            // The trigger sits 0.4 below the tool's pivot, so moving the tool to (0, 0.4) puts the
            // trigger at the bowl's centre.
            Scenes.NewObject("trigger", m_tool.transform).transform.localPosition = new Vector3(0, -0.4f, 0);
        });
        UnityPlayer.StartScene("Kitchen");
        UnityPlayer.Frame();
    }

    [Fact]
    public void ADraggedToolHoversItsTargetEveryFrameAndFliesHomeWhenDroppedElsewhere()
    {
        OpenKitchen();
        List<string> events = new List<string>();
        m_bowl.GetComponent<PourLogic>().OnHoverEvent += go => events.Add("hover " + go.name);
        m_tool.GetComponent<MixLogic>().OnHoverOutEvent += go => events.Add("out " + go.name);
        m_tool.GetComponent<MySpriteDrag>().OnTweenBackAction += drag => events.Add("back");

        Player.Press(m_tool.transform.position);
        Player.MoveTo(new Vector3(0, 0.4f, 0));
        // Holding the tool over the bowl for three frames must give at least four hover events,
        // each naming the tool, which shows hovering repeats frame by frame.
        UnityPlayer.RunFrames(3);
        int hovers = events.Count;
        Assert.True(hovers >= 4);
        Assert.All(events, e => Assert.Equal("hover Agitator", e));

        // (3, 3) lies outside the bowl's collider, so the drop must report "out" and then "back",
        // in that order, and return the tool to its start at (-3, 0, 0).
        Player.MoveTo(new Vector3(3, 3, 0));
        Player.Release();
        UnityPlayer.Run(0.5f);
        Assert.Equal(new[] { "out Agitator", "back" }, events.FindAll(e => !e.StartsWith("hover")));
        Assert.Equal(new Vector3(-3, 0, 0), m_tool.transform.position);
    }

    [Fact]
    public void HoveringStopsAtOnceWhenTheHandlerDisablesTheDrag()
    {
        OpenKitchen();
        int hovers = 0;
        // The handler disables the dragged tool's MySpriteDrag on the first hover; over five
        // frames the count stays at 1, and the tool is not sent home, as its trigger is still
        // inside the bowl.
        m_bowl.GetComponent<PourLogic>().OnHoverEvent += go =>
        {
            hovers++;
            go.GetComponent<MySpriteDrag>().enabled = false;
        };
        Player.Press(m_tool.transform.position);
        Player.MoveTo(new Vector3(0, 0.4f, 0));
        UnityPlayer.RunFrames(5);
        Player.Release();
        UnityPlayer.Run(0.5f);
        Assert.Equal(1, hovers);
        Assert.True(m_bowl.GetComponent<Collider2D>().OverlapPoint(m_tool.transform.Find("trigger").position));
    }

    [Fact]
    public void PouringJumpsTiltsPoursTiltsBackAndLeavesWithItsCallbacksInOrder()
    {
        OpenKitchen();
        List<string> calls = new List<string>();
        PourTool pour = m_tool.GetComponent<PourTool>();
        pour.onPourBegin = () => calls.Add("begin " + m_tool.transform.position);
        pour.onPouring = () => calls.Add("pouring " + Mathf.RoundToInt(m_tool.transform.eulerAngles.z));
        pour.onPourFinish = () => calls.Add("finish");
        pour.onPourFinishRotate = () => calls.Add("rotate back " + Mathf.RoundToInt(m_tool.transform.eulerAngles.z));
        pour.onPourEnd = () => calls.Add("end");
        // After 2 units the tool has jumped to the bowl's position and tilted to 90 degrees; the
        // following 5 units cover finish, rotating back to 0, end, and removal of the tool.
        pour.DoPourIngredient();
        UnityPlayer.Run(2f);
        Assert.Equal(new[] { "begin (0.0, 0.0, 0.0)", "pouring 90" }, calls);

        UnityPlayer.Run(5f);
        Assert.Equal(new[] { "begin (0.0, 0.0, 0.0)", "pouring 90", "finish", "rotate back 0", "end" }, calls);
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how
        // removal of the tool is detected.
        Assert.True(m_tool == null);
    }

    [Fact]
    public void AContainerRebuildsCarriedFoodAndLayersNewFoodUntilItIsPouredOut()
    {
        OpenKitchen();
        Container bowl = m_bowl.GetComponent<Container>();
        Transform food = m_bowl.transform.Find("foodmask/foodRoot");
        Assert.Equal(new List<string> { "bowl/egg.png" }, bowl.GetFoodURL());

        // New food starts at zero scale on top of the existing egg layer, with a higher
        // sortingOrder, grows to full scale within 1.1 units and is appended after the egg in
        // GetFoodURL.
        GameObject salt = bowl.AddFood("bowl/salt.png", null, true, false, 1);
        Assert.Equal(Vector3.zero, salt.transform.localScale);
        Assert.True(salt.GetComponent<SpriteRenderer>().sortingOrder > food.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
        UnityPlayer.Run(1.1f);
        Assert.Equal(Vector3.one, salt.transform.localScale);
        Assert.Equal(new List<string> { "bowl/egg.png", "bowl/salt.png" }, bowl.GetFoodURL());

        // Pouring out removes every layer under foodmask/foodRoot within 1.3 units.
        bowl.PourFood(true, 1);
        UnityPlayer.Run(1.3f);
        Assert.Equal(0, food.childCount);
    }
}
