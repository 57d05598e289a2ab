/*
 * Builds the cornmeal module's scene graph in code. It creates a CornmealController, gets the
 * shared canvas, CanvasScaler and the existing "GameLayer", and adds the ingredient step. It then
 * creates Step1 through Step10 in order, giving each its Step component and filling that
 * component's public fields with the sprites, tools, containers, progress bars and UI bars it
 * uses. CornPot, CornBowl and CornBar wrap the shared builders with this module's art folder and
 * fixed sizes. One "deco" object is created up front and given to both Step9 and Step10, so those
 * two steps share a single instance.
 */
using System.Collections.Generic;
using Module2_CornmealScene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildCornmeal()
    {
        // The four MenuLayer values come in the same order as the four ingredient names passed to
        // NewStep0 below: water, cornmeal, sugar, milk.
        CornmealController module = NewModule<CornmealController>(2, 1, MenuLayer.water500ml, MenuLayer.cornmeal500g, MenuLayer.sugar10g, MenuLayer.milk400ml);
        Transform canvas = module.referenceCanvas.transform;
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        // GameObject.Find only returns an active object with this exact name and gives null
        // otherwise, so reading .transform then throws; a GameLayer object must already be active
        // when this runs.
        Transform layer = GameObject.Find("GameLayer").transform;
        module.bglight = NewSprite("bglight", layer, 0, 2, "2corn_flakes_cut/bglight.png").gameObject;
        // Made once under the game layer and handed to both Step9 and Step10, so a change either
        // step makes to it is seen by the other.
        GameObject deco = NewObject("deco", layer);
        // The listener passes the lock object itself back to CheckLocked, so the controller gets
        // the object that was clicked.
        module.ScreenLock.AddComponent<Button>().onClick.AddListener(() => module.CheckLocked(module.ScreenLock));
        NewStep0(module, "water", "cornmeal", "sugar", "milk");

        Transform t = NewStep(module, "Step1");
        Step1 step1 = t.gameObject.AddComponent<Step1>();
        step1.spotLight = NewSprite("spotLight", t, 0, 2, "2corn_flakes_cut/spotlight.png").gameObject;
        step1.referenceCanvas = scaler;
        // pour is true here, so the pot gets PourLogic, and both the kettle and the cornmeal below
        // aim their pours at it.
        step1.pot = CornPot(t, "Pot", 0, -1.5f, true);
        // The kettle is both a pour source aimed at the pot and a container. Its pour offset (-1,
        // 2) mirrors the cornmeal's (1, 2) because the two tools start on opposite sides, at x =
        // -3.5 and x = 3.5.
        step1.kettle = AddContainer(AddPour(NewTool("Kettle", t, -3.5f, 1, "2corn_flakes_cut/Kettle.png", 1.5f, 1.5f, new Vector2(0.7f, -0.5f)), step1.pot, new Vector3(-1, 2, 0)));
        step1.cornmeal = AddPour(NewTool("CornMeal", t, 3.5f, 1, "2corn_flakes_cut/CornMeal.png", 1.2f, 1.6f, new Vector2(-0.6f, -0.5f)), step1.pot, new Vector3(1, 2, 0));
        step1.cornmeal.AddComponent<DynamicAsset>();

        t = NewStep(module, "Step2");
        Step2 step2 = t.gameObject.AddComponent<Step2>();
        step2.pot = CornPot(t, "Pot", 0, -1.5f, true);
        // The sugar sprite sits at the spoon's x (3.5), 1.5 units below it (y -2 against -0.5).
        step2.sugar = NewSprite("sugar", t, 3.5f, -2, "2corn_flakes_cut/sugar.png").gameObject;
        step2.spoon = AddPour(NewTool("Spoon", t, 3.5f, -0.5f, "2corn_flakes_cut/Spoon.png", 1.2f, 0.6f, new Vector2(-0.5f, 0)), step2.pot, new Vector3(1.2f, 1.5f, 0));

        t = NewStep(module, "Step3");
        Step3 step3 = t.gameObject.AddComponent<Step3>();
        step3.pot = CornPot(t, "Pot", 0, -1.5f, true);
        step3.agitator = NewTool("Agitator", t, 3.5f, 0.5f, "2corn_flakes_cut/Agitator.png", 0.6f, 2);
        step3.agitator.AddComponent<MixLogic>();
        step3.agitator.AddComponent<DynamicAsset>();
        // CreamBit is a child of the agitator, so its particles follow the agitator's transform as
        // it moves.
        NewObject("CreamBit", step3.agitator.transform).AddComponent<Particle2DSystem>();
        NewSprite("shadow", step3.agitator.transform, 0.2f, -0.2f, "2corn_flakes_cut/spatula_shadow.png");
        // This progress bar is parented to the UI canvas, not to the step's transform.
        step3.progressSlider1 = NewProgress(canvas, "progressSlider1", "Star1", "Star2");

        t = NewStep(module, "Step4");
        Step4 step4 = t.gameObject.AddComponent<Step4>();
        // pour is false, so this pot gets no PourLogic. Its single food texture is passed through
        // CornBowl to AddContainer.
        step4.pot = CornPot(t, "Pot", 0, -1.5f, false, "2corn_flakes_cut/cornmeal3.png");
        // The bubble is a child of the pot, 0.3 above its centre, and starts inactive.
        NewSprite("bubble", step4.pot.transform, 0, 0.3f, "2corn_flakes_cut/bubble.png").gameObject.SetActive(false);
        step4.progressSlider = NewProgress(canvas, "progressSlider", "Star1", "Star2", "Star3");
        // The gas and fire sprites sit just under the pot (pot at y -1.5, fire at -2.4, gas at
        // -2.6) and are switched off straight after creation.
        step4.gas = NewSprite("gas", t, 0, -2.6f, "2corn_flakes_cut/gas.png").gameObject;
        step4.fire = NewSprite("fire", t, 0, -2.4f, "2corn_flakes_cut/fire.png").gameObject;
        step4.gas.SetActive(false);
        step4.fire.SetActive(false);

        t = NewStep(module, "Step5");
        Step5 step5 = t.gameObject.AddComponent<Step5>();
        step5.canvas = scaler;
        step5.pot = NewSprite("pot", t, -1.5f, -1.5f, "2corn_flakes_cut/pot.png").gameObject;
        // The cornflake item sits at the same point as the pot (-1.5, -1.5), so it is drawn over
        // the pot.
        step5.cornflake = NewItem("cornflake", t, -1.5f, -1.5f, "2corn_flakes_cut/cornflake1.png", 2, 1);
        step5.cornflake.AddComponent<PutLogic>();
        step5.colander = NewSprite("colander", t, 2.5f, -1.8f, "2corn_flakes_cut/colander.png").gameObject;
        step5.spatula = NewTool("Spatula", t, 3.5f, 1.5f, "2corn_flakes_cut/Spatula.png", 0.6f, 2);

        t = NewStep(module, "Step6");
        Step6 step6 = t.gameObject.AddComponent<Step6>();
        step6.colander = NewSprite("colander", t, 0, -1.5f, "2corn_flakes_cut/colander.png").gameObject;
        // The food sprite is a child of the colander at its local origin, so it moves with the
        // colander.
        step6.food = NewSprite("food", step6.colander.transform, 0, 0, "2corn_flakes_cut/cornflake0.png").gameObject;
        step6.cornflake = NewItem("cornflake", t, 0, -1, "2corn_flakes_cut/cornflake1.png", 2, 1);
        step6.cornflake.AddComponent<PutLogic>();
        step6.cornflake.AddComponent<RenderTexturePainter>();
        step6.cornflake.AddComponent<PaintCompleteChecker>();
        step6.spatula = NewTool("Spatula", t, 3.5f, 1, "2corn_flakes_cut/Spatula.png", 0.6f, 2, new Vector2(0, -0.8f));
        step6.spatula.AddComponent<MixLogic>();

        t = NewStep(module, "Step7");
        Step7 step7 = t.gameObject.AddComponent<Step7>();
        step7.bowl = CornBowl(t, "Bowl", -1, -1.5f);
        // The colander is a pour source aimed at the bowl and also answers taps with
        // PourCornflake.
        step7.colander = AddPour(NewItem("colander", t, 1.5f, -0.5f, "2corn_flakes_cut/colander.png", 2, 1.2f, new Vector2(-0.8f, -0.3f)), step7.bowl, new Vector3(1.2f, 1.5f, 0));
        step7.food = NewSprite("food", step7.colander.transform, 0, 0.1f, "2corn_flakes_cut/cornflake2.png").gameObject;
        OnTap(step7.colander, step7.PourCornflake);

        t = NewStep(module, "Step8");
        Step8 step8 = t.gameObject.AddComponent<Step8>();
        step8.bowl = CornBowl(t, "Bowl", -1, -1.5f);
        step8.bowl.AddComponent<PourLogic>();
        // playOnAwake is false, so the crumb particles do not start when the bowl becomes active;
        // some other code has to call Play.
        NewObject("cornflakecrumb", step8.bowl.transform).AddComponent<ParticleSystem>().playOnAwake = false;
        step8.referenceCanvas = scaler;
        step8.milk = AddPour(NewTool("Milk", t, 3.5f, 0.5f, "2corn_flakes_cut/Milk.png", 1, 1.6f, new Vector2(-0.6f, -0.6f)), step8.bowl, new Vector3(1.2f, 1.8f, 0));
        step8.milk.AddComponent<DynamicAsset>();

        t = NewStep(module, "Step9");
        Step9 step9 = t.gameObject.AddComponent<Step9>();
        step9.deco = deco;
        step9.bowl = CornBowl(t, "Bowl", 0, -1);
        step9.food = NewItem("food", t, 0, -1, "2corn_flakes_cut/cornflake3.png", 3, 1.2f);
        // A sorting order of 5 draws the food above sprites with a lower order in the same sorting
        // layer, such as the bowl it shares its position with.
        step9.food.GetComponent<SpriteRenderer>().sortingOrder = 5;
        step9.area = NewObject("area", t);
        step9.area.transform.localPosition = new Vector3(0, -1, 0);
        // The 4 x 2 box is centred at (0, -1), the same point as the bowl and the food, so it
        // covers both.
        step9.area.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
        // Resources.Load returns null if no Material exists at Resources/Materials/myMaterial.
        step9.foodMat = Resources.Load<Material>("Materials/myMaterial");
        // All three Step9 bars come from CornBar, so they share one position and size on the
        // canvas and overlap.
        step9.candyScroll = CornBar(canvas, "candyScroll", step9.SelectCandy);
        step9.sprincleScroll = CornBar(canvas, "sprincleScroll", step9.SelectSprincle);
        step9.fruitsScroll = CornBar(canvas, "fruitsScroll", step9.SelectFruits);
        // The list is created empty here and handed to NewTabs.
        step9.toggleList = new List<Toggle>();
        // The three tab names and the three Switch callbacks are given in matching order: candy,
        // sprincle, fruits.
        step9.toggleGroup = NewTabs(canvas, new Vector2(-440, 150), new Vector2(0, -150), new Vector2(120, 120), step9.toggleList,
            new[] { "candy", "sprincle", "fruits" }, step9.SwitchCandy, step9.SwitchSprincle, step9.SwitchFruits);

        t = NewStep(module, "Step10");
        Step10 step10 = t.gameObject.AddComponent<Step10>();
        step10.deco = deco;
        step10.bowl = CornBowl(t, "Bowl", 0, -1);
        // The Container is read from the bowl that CornBowl built. If GetComponent returned null
        // here, the texture assignments below would throw.
        Container bowl = step10.bowl.GetComponent<Container>();
        bowl.m_backTexture = "2corn_flakes_cut/bowl_back.png";
        bowl.m_bodyTexture = "2corn_flakes_cut/bowl_body.png";
        bowl.m_frontTexture = "2corn_flakes_cut/bowl_front.png";
        // finalFood sits at the bowl's position (0, -1), is scaled to 3 x 1.6 and starts inactive.
        step10.finalFood = NewSprite("finalFood", t, 0, -1, "2corn_flakes_cut/cornflake3.png").gameObject;
        step10.finalFood.transform.localScale = new Vector3(3, 1.6f, 1);
        step10.finalFood.AddComponent<RenderTexturePainter>();
        step10.finalFood.AddComponent<PaintCompleteChecker>();
        step10.finalFood.AddComponent<ScreenCapture>();
        step10.finalFood.SetActive(false);
        GameObject[] spots = new GameObject[5];
        // Three spots lie in a row at y -0.6, 0.9 apart (x -0.9, 0, 0.9), and two lie lower at y
        // -1.3, at x ±0.45.
        Vector2[] spotPos = { new Vector2(-0.9f, -0.6f), new Vector2(0, -0.6f), new Vector2(0.9f, -0.6f), new Vector2(-0.45f, -1.3f), new Vector2(0.45f, -1.3f) };
        for (int i = 0; i < spots.Length; i++)
        {
            // Names use i + 1, so spots[0] is "pos1" and spots[4] is "pos5", matching the pos1 to
            // pos5 fields filled below.
            spots[i] = NewObject("pos" + (i + 1), t);
            spots[i].transform.localPosition = spotPos[i];
            // Each spot gets a 0.5 x 0.5 box collider.
            spots[i].AddComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
            spots[i].AddComponent<PourLogic>();
        }
        step10.pos1 = spots[0];
        step10.pos2 = spots[1];
        step10.pos3 = spots[2];
        step10.pos4 = spots[3];
        step10.pos5 = spots[4];
        step10.spoon = NewTool("Spoon", t, 3.5f, -1, "2corn_flakes_cut/Spoon.png", 0.6f, 2, new Vector2(0, 0.8f));
        // spoonFood is created under the step at its origin, not as a child of the spoon.
        step10.spoonFood = NewSprite("spoonFood", t, 0, 0, "2corn_flakes_cut/cornflake3.png").gameObject;
    }

    /// <summary>
    /// Builds the pot through CornBowl, so name also selects the art file. PourLogic is added only
    /// when pour is true; Steps 1–3 pass true and Step4 passes false.
    /// </summary>
    static GameObject CornPot(Transform step, string name, float x, float y, bool pour, params string[] foods)
    {
        GameObject go = CornBowl(step, name, x, y, foods);
        if (pour)
        {
            go.AddComponent<PourLogic>();
        }
        return go;
    }

    /// <summary>
    /// name doubles as the art file name. For example, "Pot" loads "2corn_flakes_cut/Pot.png" and
    /// "Bowl" loads "2corn_flakes_cut/Bowl.png", so renaming a call also changes its sprite.
    /// </summary>
    static GameObject CornBowl(Transform step, string name, float x, float y, params string[] foods)
    {
        return AddContainer(NewItem(name, step, x, y, "2corn_flakes_cut/" + name + ".png", 3, 1.5f), foods);
    }

    /// <summary>
    /// Every bar is placed at (420, 0) with size 160 x 600 and the values 3 and 150; only name and
    /// the select callback differ.
    /// </summary>
    static GameObject CornBar(Transform canvas, string name, UnityAction<GameObject> select)
    {
        return NewBar(canvas, name, new Vector2(420, 0), new Vector2(160, 600), 3, 150, select);
    }
}
