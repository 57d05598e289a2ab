/*
 * Builds the chocolate croissant module. BuildCroissant creates the controller and the ingredient
 * step, then calls six builders, each grouped by kind of action: pouring, mixing, rolling,
 * cutting, baking and eating. Each step object comes from NewStep and gets its M5 step component,
 * and its fields are filled from helpers. Helpers return tuples for repeated rigs such as the
 * mixer, rolling pin and oven dial. All art paths and DynamicAsset urls are relative and get
 * CroissantArt prepended. Because steps are built by group, they are created in the order 1, 2, 4,
 * 6, 3, 5, 7, 8–17, not in numeric order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using M5 = Module5_CroissantScene;

public static partial class Scenes
{
    /// <summary>
    /// The prefix added to every relative art path and DynamicAsset url in this module.
    /// </summary>
    const string CroissantArt = "5Chocolate_Croissant_cut/";

    static void BuildCroissant()
    {
        // The eight MenuLayer values come in the same order as the eight ingredient names passed
        // to NewStep0.
        CroissantController module = NewModule<CroissantController>(5, -1, MenuLayer.salt10g, MenuLayer.sugar20g,
            MenuLayer.yeast10g, MenuLayer.flour300g, MenuLayer.grambutter100g, MenuLayer.milk300ml, MenuLayer.fillings30g,
            MenuLayer.jam50g);
        // A null parent is passed here, while the other modules parent their bglight to a layer or
        // to the module.
        module.bglight = CroissantSprite("bglight", null, 0, 2, "bglight");
        NewStep0(module, "salt", "sugar", "yeast", "flour", "butter", "milk", "filling", "jam");
        // The builder order fixes creation order. CroissantPour makes Steps 1, 2, 4 and 6 before
        // CroissantMix makes 3, 5 and 7.
        CroissantPour(module);
        CroissantMix(module);
        CroissantDough(module);
        CroissantCut(module);
        CroissantBake(module);
        CroissantEat(module);
    }

    static void CroissantPour(ModuleBase module)
    {
        M5.Step1 step1 = NewStep(module, "Step1").gameObject.AddComponent<M5.Step1>();
        Transform t = step1.transform;
        // NewStep returns a Transform. The step component is added to its GameObject, so
        // step1.transform is that same step object.
        step1.spotLight = CroissantSprite("spotLight", t, 0, 1, "2-3/spotlight");
        step1.bowl = CroissantBowl(t, 0, -1.5f);
        step1.sugar = CroissantSprite("Sugar", t, -3.5f, 1.5f, "2-3/sugar");
        // Each spoon pourer sits 0.3 above its source sprite: the sugar at y 1.5 has its spoon at
        // 1.8, and the yeast at -1.5 has its spoon at -1.2. The salt is itself the pourer and gets
        // its own shadow.
        step1.spoon = CroissantPourer("Spoon", t, -3.5f, 1.8f, "2-3/spoon", step1.bowl);
        step1.salt = CroissantPourer("Salt", t, 3.5f, 1.5f, "2-3/salt", step1.bowl);
        CroissantSprite("shadow", step1.salt.transform, 0, -0.6f, "2-3/salt_shadow");
        step1.yeast = CroissantSprite("Yeast", t, 3.5f, -1.5f, "2-3/yeast");
        step1.yeastspoon = CroissantPourer("YeastSpoon", t, 3.5f, -1.2f, "2-3/yeastspoon", step1.bowl);

        M5.Step2 step2 = NewStep(module, "Step2").gameObject.AddComponent<M5.Step2>();
        t = step2.transform;
        step2.bowl = CroissantBowl(t, 1.5f, -2f);
        // The sieve is built by CroissantBowl, so it has the bowl art, PourLogic and a container,
        // and is then renamed "Sieve". The spoon in this step pours into the sieve, not into the
        // bowl.
        step2.sieve = CroissantBowl(t, 1.5f, 0.8f);
        step2.sieve.name = "Sieve";
        // The Rect is (x, y, width, height): 1.6 wide and 1.5 tall, starting at (0, -0.5).
        step2.sieve.AddComponent<FlourFall>().powderRect = new Rect(0, -0.5f, 1.6f, 1.5f);
        OnTap(step2.sieve, step2.OnShakeSieve);
        step2.flour = CroissantSprite("Flour", t, -3.5f, 1.2f, "2-3/flour");
        step2.spoon = CroissantPourer("Spoon", t, -3.5f, 1.5f, "2-3/spoon", step2.sieve);

        M5.Step4 step4 = NewStep(module, "Step4").gameObject.AddComponent<M5.Step4>();
        t = step4.transform;
        // In this step the bowl is a plain sprite, with no PourLogic and no container.
        step4.bowl = CroissantSprite("Bowl", t, 0, -2.2f, "5-6/bowl");
        step4.grater = NewItem("Grater", t, 0, 0.8f, CroissantArt + "5-6/grater", 1.6f, 2.4f);
        step4.grater.AddComponent<PourLogic>();
        // pos1 and pos2 are children of the grater, 0.8 above and 0.8 below its centre.
        NewObject("pos1", step4.grater.transform).transform.localPosition = new Vector3(0, 0.8f, 0);
        NewObject("pos2", step4.grater.transform).transform.localPosition = new Vector3(0, -0.8f, 0);
        // The field is named cheese but uses the butter art.
        step4.cheese = NewTool("Cheese", t, 3.5f, 0.5f, CroissantArt + "5-6/butter", 1f, 0.8f);
        step4.cheese.AddComponent<MixLogic>();
        // The four crumb sprites are stacked at the same point, (0, -0.6).
        step4.crumb1 = CroissantSprite("crumb1", t, 0, -0.6f, "5-6/crumb1");
        step4.crumb2 = CroissantSprite("crumb2", t, 0, -0.6f, "5-6/crumb2");
        step4.crumb3 = CroissantSprite("crumb3", t, 0, -0.6f, "5-6/crumb3");
        step4.crumb4 = CroissantSprite("crumb4", t, 0, -0.6f, "5-6/crumb4");

        M5.Step6 step6 = NewStep(module, "Step6").gameObject.AddComponent<M5.Step6>();
        step6.referenceCanvas = module.referenceCanvas.GetComponent<CanvasScaler>();
        step6.bowl = CroissantBowl(step6.transform, 0, -1.5f);
        step6.milk = CroissantPourer("Milk", step6.transform, 3.5f, 1f, "7-8/milk", step6.bowl);
        // The DynamicAsset url matches the milk sprite's own path plus ".png".
        CroissantAsset(step6.milk, "7-8/milk.png");
    }

    static void CroissantMix(ModuleBase module)
    {
        M5.Step3 step3 = NewStep(module, "Step3").gameObject.AddComponent<M5.Step3>();
        (step3.bowl, step3.agitator, step3.progressSlider1, step3.m_shadow) = CroissantMixer(step3.transform);
        M5.Step5 step5 = NewStep(module, "Step5").gameObject.AddComponent<M5.Step5>();
        (step5.bowl, step5.agitator, step5.progressSlider1, step5.m_shadow) = CroissantMixer(step5.transform);
        M5.Step7 step7 = NewStep(module, "Step7").gameObject.AddComponent<M5.Step7>();
        (step7.bowl, step7.agitator, step7.progressSlider1, step7.m_shadow) = CroissantMixer(step7.transform);
    }

    /// <summary>
    /// Builds one mixing rig under t. The smoke is a child of the bowl that starts inactive and is
    /// not part of the returned tuple. The progress bar is parented to the step's transform. The
    /// shadow sits at the agitator's x (3.5), 1.1 below it. Steps 3, 5 and 7 each get their own
    /// separate copy.
    /// </summary>
    static (GameObject, GameObject, GameObject, GameObject) CroissantMixer(Transform t)
    {
        GameObject bowl = CroissantBowl(t, 0, -1.2f);
        GameObject smoke = CroissantSprite("smoke", bowl.transform, 0, 0.8f, "4/smoke1");
        CroissantAsset(smoke, "4/smoke1.png");
        smoke.SetActive(false);
        GameObject agitator = NewTool("Agitator", t, 3.5f, 0.5f, CroissantArt + "4/spoon1", 0.6f, 2f);
        agitator.AddComponent<MixLogic>();
        CroissantAsset(agitator, "4/spoon1.png");
        GameObject slider = NewProgress(t, "Progress", "Star1", "Star2");
        return (bowl, agitator, slider, CroissantSprite("shadow", t, 3.5f, -0.6f, "4/spoon_shadow"));
    }

    static void CroissantDough(ModuleBase module)
    {
        M5.Step8 step8 = NewStep(module, "Step8").gameObject.AddComponent<M5.Step8>();
        step8.bg = CroissantSprite("bg", step8.transform, 0, 0, "9-10/bg");
        // This DynamicAsset gets no url, unlike those created through CroissantAsset.
        step8.bg.AddComponent<DynamicAsset>();
        (step8.dough, step8.stick) = CroissantRolling(step8.transform, "9-10/flour_snowy0.png");

        M5.Step9 step9 = NewStep(module, "Step9").gameObject.AddComponent<M5.Step9>();
        Transform t = step9.transform;
        step9.dough = NewItem("Dough", t, 0, -0.5f, CroissantArt + "9-10/flour_snowy7", 4f, 2.5f);
        step9.dough.AddComponent<MixLogic>();
        CroissantAsset(step9.dough, "9-10/flour_snowy7.png");
        // OnTap returns a component, and it is disabled right away, so Step9's dough starts with
        // its tap handler switched off.
        OnTap(step9.dough, step9.OnDoughClick).enabled = false;
        step9.plate = CroissantSprite("Plate", t, 3.5f, 1.5f, "9-10/plate");
        step9.butter = NewTool("Butter", t, 3.5f, 1.6f, CroissantArt + "9-10/butter", 1f, 0.6f);
        step9.hint = NewObject("hint", t);
        for (int i = 1; i <= 4; i++)
        {
            // x = -1.5 + i * 0.6 gives -0.9, -0.3, 0.3 and 0.9 for i = 1..4. The four hint points
            // are spaced evenly and centred on the dough's x of 0, at its y of -0.5.
            NewObject("pos" + i, step9.hint.transform).transform.localPosition = new Vector3(-1.5f + i * 0.6f, -0.5f, 0);
        }
        step9.bigButter = CroissantSprite("bigButter", t, 0, -0.5f, "9-10/bigbutter");

        M5.Step10 step10 = NewStep(module, "Step10").gameObject.AddComponent<M5.Step10>();
        (step10.dough, step10.stick) = CroissantRolling(step10.transform, "9-10/flour3.png");
    }

    /// <summary>
    /// The dough always uses the "9-10/dough" sprite, while its DynamicAsset url is the caller's
    /// dough path with CroissantArt prepended. Both the dough and the stick get MixLogic.
    /// </summary>
    static (GameObject, GameObject) CroissantRolling(Transform t, string dough)
    {
        GameObject go = NewItem("Dough", t, 0, -0.5f, CroissantArt + "9-10/dough", 4f, 2.5f);
        go.AddComponent<MixLogic>();
        CroissantAsset(go, dough);
        GameObject stick = NewTool("Stick", t, 3.8f, 2f, CroissantArt + "9-10/stick", 3f, 0.5f);
        stick.AddComponent<MixLogic>();
        return (go, stick);
    }

    static void CroissantCut(ModuleBase module)
    {
        M5.Step11 step11 = NewStep(module, "Step11").gameObject.AddComponent<M5.Step11>();
        Transform t = step11.transform;
        step11.dough = CroissantSprite("Dough", t, 0, 0, "11/dough");
        step11.piece1 = CroissantSprite("Piece1", t, 0, 0.8f, "11/piece1");
        step11.piece2 = CroissantSprite("Piece2", t, 0, -0.8f, "11/piece2");
        step11.hint1 = CroissantSprite("hint1", t, 0, 0.8f, "11/hint");
        step11.hint2 = CroissantSprite("hint2", t, 0, -0.8f, "11/hint");
        step11.scroll = CroissantScroll(t);
        GameObject[] lines = new GameObject[4];
        GameObject[] marks = new GameObject[8];
        for (int i = 0; i < 4; i++)
        {
            // y = 1.2 - i * 0.8 gives the four lines at 1.2, 0.4, -0.4 and -1.2.
            float y = 1.2f - i * 0.8f;
            lines[i] = NewItem("line" + (i + 1), t, 0, y, CroissantArt + "11/line", 3.6f, 0.3f);
            lines[i].AddComponent<CutLogic>();
            for (int j = 0; j < 2; j++)
            {
                // Index i * 2 + j gives each line two marks, left at x -1.2 and right at x 1.2.
                // For example, i = 2 (y -0.4) fills marks[4] and marks[5], named trigger5 and
                // trigger6.
                marks[i * 2 + j] = NewItem("trigger" + (i * 2 + j + 1), t, j == 0 ? -1.2f : 1.2f, y, CroissantArt + "11/mark", 0.4f, 0.4f);
                marks[i * 2 + j].AddComponent<CutLogic>();
            }
        }
        (step11.line1, step11.line2, step11.line3, step11.line4) = (lines[0], lines[1], lines[2], lines[3]);
        (step11.trigger1, step11.trigger2, step11.trigger3, step11.trigger4) = (marks[0], marks[1], marks[2], marks[3]);
        (step11.trigger5, step11.trigger6, step11.trigger7, step11.trigger8) = (marks[4], marks[5], marks[6], marks[7]);
        // In Step11 the cutter also gets CutLogic.
        step11.cutter = CroissantCutter(t);
        step11.cutter.AddComponent<CutLogic>();

        M5.Step12 step12 = NewStep(module, "Step12").gameObject.AddComponent<M5.Step12>();
        t = step12.transform;
        step12.canvas = module.referenceCanvas.GetComponent<CanvasScaler>();
        step12.piece = CroissantSprite("Piece", t, 0, 0, "13/flour6");
        CroissantAsset(step12.piece, "13/flour6.png");
        step12.scroll = CroissantScroll(t);
        step12.hint1 = CroissantSprite("hint1", t, 0, 0, "13/hint");
        // Step12's cut line is vertical (0.3 by 3) through the centre. Pos1 and Pos2 mark its ends
        // at y 1.8 and y -1.8.
        step12.line1 = NewItem("line1", t, 0, 0, CroissantArt + "13/line", 0.3f, 3f);
        step12.line1.AddComponent<CutLogic>();
        step12.Pos1 = NewObject("Pos1", t);
        step12.Pos1.transform.localPosition = new Vector3(0, 1.8f, 0);
        step12.Pos2 = NewObject("Pos2", t);
        step12.Pos2.transform.localPosition = new Vector3(0, -1.8f, 0);
        step12.cutter = CroissantCutter(t);

        M5.Step13 step13 = NewStep(module, "Step13").gameObject.AddComponent<M5.Step13>();
        step13.filling = CroissantSprite("Filling", step13.transform, 0, 0, "13/filling");
        step13.filling.AddComponent<DynamicAsset>();
        // The bar's lock key becomes "croissant_filling" through CroissantBar.
        step13.fillingScroll = CroissantBar(module, "FillingScroll", "filling", step13.SelectFilling);

        M5.Step14 step14 = NewStep(module, "Step14").gameObject.AddComponent<M5.Step14>();
        // The board's transform is the parent of all five pieces. Each piece is placed at the
        // board's origin with sprite "14/piece" + (i + 1), so they overlap.
        Transform board = CroissantSprite("Choppingboard", step14.transform, 0, -0.5f, "14/board").transform;
        GameObject[] pieces = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            pieces[i] = NewItem("Piece" + (i + 1), board, 0, 0, CroissantArt + "14/piece" + (i + 1), 3f, 2f);
            // Every piece taps into the same OnScroll handler.
            OnTap(pieces[i], step14.OnScroll);
            // Only Piece1 and Piece2, for i = 0 and 1, get a Filling child.
            if (i < 2)
            {
                CroissantSprite("Filling", pieces[i].transform, 0, 0, "14/filling").AddComponent<DynamicAsset>();
            }
        }
        (step14.piece1, step14.piece2, step14.piece3, step14.piece4, step14.piece5) = (pieces[0], pieces[1], pieces[2], pieces[3], pieces[4]);
    }

    static void CroissantBake(ModuleBase module)
    {
        M5.Step15 step15 = NewStep(module, "Step15").gameObject.AddComponent<M5.Step15>();
        Transform t = step15.transform;
        step15.oven = CroissantSprite("Oven", t, 0, 0.8f, "15-17/oven");
        // The door starts at (-3.5, 0), the same local position as openDoorPos. closeDoorPos is
        // left at the position NewObject gives it.
        Oven oven = step15.oven.AddComponent<Oven>();
        oven.m_door = CroissantSprite("door", step15.oven.transform, -3.5f, 0, "15-17/door");
        oven.openDoorPos = NewObject("openDoorPos", step15.oven.transform);
        oven.openDoorPos.transform.localPosition = new Vector3(-3.5f, 0, 0);
        oven.closeDoorPos = NewObject("closeDoorPos", step15.oven.transform);
        CroissantSprite("time", step15.oven.transform, 1.2f, 1.3f, "15-17/point");
        CroissantSprite("temperature", step15.oven.transform, -1.2f, 1.3f, "15-17/point");
        CroissantSprite("fire", step15.oven.transform, 0, -1f, "15-17/fire");
        oven.m_frame = CroissantSprite("OvenPanel", t, 3.8f, 2.8f, "15-17/panel");
        // The panel is shrunk to 0.3 and its own sprite renderer is disabled. This hides only the
        // panel's sprite; the renderers of its child dials still draw.
        oven.m_frame.transform.localScale = Vector3.one * 0.3f;
        oven.m_frame.GetComponent<SpriteRenderer>().enabled = false;
        OvenPanel panel = oven.m_frame.AddComponent<OvenPanel>();
        (panel.m_temp, panel.m_tempPoint, panel.tempGuidePoint) = CroissantDial(oven.m_frame.transform, "temp", -1.2f);
        (panel.m_time, panel.m_timePoint, panel.timeGuidePoint) = CroissantDial(oven.m_frame.transform, "time", 1.2f);

        step15.ovenWare = CroissantSprite("OvenWare", t, 0, -2.5f, "15-17/tray");
        // An alpha of 0 makes the gas sprite fully transparent while it stays active.
        CroissantSprite("gas", step15.ovenWare.transform, 0, 0.8f, "15-17/gas").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        step15.croissant = CroissantSprite("Croissant", step15.ovenWare.transform, 0, 0.2f, "15-17/croissant0");
        CroissantAsset(step15.croissant, "15-17/croissant0.png");
        // The filling is a child of the croissant, so it follows it on the tray. It starts
        // inactive.
        step15.filling = CroissantSprite("Filling", step15.croissant.transform, 0, 0, "15-17/filling");
        step15.filling.AddComponent<DynamicAsset>();
        step15.filling.SetActive(false);
    }

    /// <summary>
    /// Returns (dial, point, guide). The knob's collider is a 1.2-unit square at the dial's centre,
    /// and the guide object sits 0.9 above that centre.
    /// </summary>
    static (GameObject, GameObject, GameObject) CroissantDial(Transform frame, string name, float x)
    {
        GameObject dial = NewObject(name, frame);
        dial.transform.localPosition = new Vector3(x, 0, 0);
        NewObject("knob", dial.transform).AddComponent<BoxCollider2D>().size = Vector2.one * 1.2f;
        GameObject guide = NewObject("guide", dial.transform);
        guide.transform.localPosition = new Vector3(0, 0.9f, 0);
        return (dial, CroissantSprite("point", dial.transform, 0, 0, "15-17/point"), guide);
    }

    static void CroissantEat(ModuleBase module)
    {
        M5.Step16 step16 = NewStep(module, "Step16").gameObject.AddComponent<M5.Step16>();
        Transform t = step16.transform;
        step16.plate = CroissantSprite("Plate", t, 0, -0.5f, "15-17/plate");
        step16.croissant = CroissantSprite("Croissant", t, 0, -0.3f, "15-17/croissant");
        step16.filling = CroissantSprite("Filling", step16.croissant.transform, 0, 0, "15-17/filling");
        step16.filling.AddComponent<DynamicAsset>();
        step16.butter = CroissantSprite("Butter", t, -2.5f, -2f, "15-17/butter");
        step16.jam = CroissantSprite("Jam", t, 2.5f, -2f, "15-17/jam");
        step16.jam.AddComponent<DynamicAsset>();
        step16.emptyjam = CroissantSprite("EmptyJam", t, 2.5f, -2f, "15-17/emptyjam");
        step16.win = NewObject("win", t);
        step16.win.AddComponent<Particle2DSystem>();
        // The bar's lock key becomes "croissant_jam".
        step16.jamScroll = CroissantBar(module, "JamScroll", "jam", step16.SelectJam);

        M5.Step17 step17 = NewStep(module, "Step17").gameObject.AddComponent<M5.Step17>();
        t = step17.transform;
        step17.croissant = CroissantSprite("Croissant", t, 0, 0, "15-17/croissant");
        step17.filling = CroissantSprite("Filling", step17.croissant.transform, 0, 0, "15-17/filling");
        step17.butter = CroissantSprite("Butter", t, -2.5f, -2f, "15-17/butter");
        step17.emptybutter = CroissantSprite("EmptyButter", t, -2.5f, -2f, "15-17/emptybutter");
        // The empty butter and empty jam sprites are created at their full counterparts' positions
        // and start inactive.
        step17.emptybutter.SetActive(false);
        step17.jam = CroissantSprite("Jam", t, 2.5f, -2f, "15-17/jam");
        step17.emptyjam = CroissantSprite("EmptyJam", t, 2.5f, -2f, "15-17/emptyjam");
        step17.emptyjam.SetActive(false);
        GameObject plate = CroissantSprite("Plate", t, 0, -0.2f, "15-17/plate");
        // Five DynamicAssets register step17.InitCount on onInited: the plate, croissant, butter,
        // filling and jam. The empty sprites and finalFood do not.
        CroissantAsset(plate, "15-17/plate.png").onInited.AddListener(step17.InitCount);
        CroissantAsset(step17.croissant, "15-17/croissant.png").onInited.AddListener(step17.InitCount);
        CroissantAsset(step17.butter, "15-17/butter.png").onInited.AddListener(step17.InitCount);
        step17.filling.AddComponent<DynamicAsset>().onInited.AddListener(step17.InitCount);
        step17.jam.AddComponent<DynamicAsset>().onInited.AddListener(step17.InitCount);
        // finalFood uses the croissant art at twice the scale, carries the painter, checker and
        // capture components, and starts inactive.
        step17.finalFood = CroissantSprite("FinalFood", t, 0, 0, "15-17/croissant");
        step17.finalFood.transform.localScale = Vector3.one * 2;
        step17.finalFood.AddComponent<RenderTexturePainter>();
        step17.finalFood.AddComponent<PaintCompleteChecker>();
        step17.finalFood.AddComponent<ScreenCapture>();
        step17.finalFood.SetActive(false);
        step17.area = NewObject("area", t);
        // area gets a 2 x 2 collider, and its position is not set here.
        step17.area.AddComponent<BoxCollider2D>().size = Vector2.one * 2;
    }

    /// <summary>
    /// Art paths passed here have no file extension, while the DynamicAsset urls in this file end
    /// in ".png".
    /// </summary>
    static GameObject CroissantSprite(string name, Transform parent, float x, float y, string art)
    {
        return NewSprite(name, parent, x, y, CroissantArt + art).gameObject;
    }

    /// <summary>
    /// Returns the asset so that callers can chain onInited listeners onto it.
    /// </summary>
    static DynamicAsset CroissantAsset(GameObject go, string url)
    {
        DynamicAsset asset = go.AddComponent<DynamicAsset>();
        asset.url = CroissantArt + url;
        return asset;
    }

    /// <summary>
    /// Every croissant bowl gets PourLogic before AddContainer, so each one can act as a pour
    /// target.
    /// </summary>
    static GameObject CroissantBowl(Transform parent, float x, float y)
    {
        GameObject bowl = NewItem("Bowl", parent, x, y, CroissantArt + "2-3/bowl", 3f, 2f);
        bowl.AddComponent<PourLogic>();
        return AddContainer(bowl);
    }

    /// <summary>
    /// The food child's path is art + "_food". For example, "2-3/spoon" gives CroissantArt +
    /// "2-3/spoon_food", so each pourer's art needs a matching "_food" file.
    /// </summary>
    static GameObject CroissantPourer(string name, Transform parent, float x, float y, string art, GameObject target)
    {
        GameObject tool = NewTool(name, parent, x, y, CroissantArt + art, 1.6f, 0.8f, new Vector2(-0.6f, 0));
        AddPour(tool, target, new Vector3(0.8f, 1.2f, 0));
        CroissantSprite("food", tool.transform, -0.5f, 0.1f, art + "_food");
        return tool;
    }

    static GameObject CroissantCutter(Transform parent)
    {
        // Vector2.zero is passed as the trigger offset.
        return NewTool("Cutter", parent, 3.8f, -1.6f, CroissantArt + "11/cutter", 1f, 1f, Vector2.zero);
    }

    /// <summary>
    /// The scroll loops between two frames. Its DynamicAsset url is the first frame, the same image
    /// the sprite starts with.
    /// </summary>
    static GameObject CroissantScroll(Transform parent)
    {
        GameObject scroll = CroissantSprite("scroll", parent, 0, 0, "11/scroll1");
        CroissantAsset(scroll, "11/scroll1.png");
        AnimationHelp help = scroll.AddComponent<AnimationHelp>();
        help.m_animationPath = new[] { CroissantArt + "11/scroll1.png", CroissantArt + "11/scroll2.png" };
        help.m_loop = true;
        return scroll;
    }

    static GameObject CroissantBar(ModuleBase module, string name, string lockKey, UnityAction<GameObject> select)
    {
        // Every croissant bar has the same position, size and values 6 and 130. The lock key is
        // "croissant_" + lockKey.
        GameObject bar = NewBar(module.referenceCanvas.transform, name, new Vector2(0, 280), new Vector2(1024, 180), 6, 130, select);
        AddLocks(bar, "croissant_" + lockKey, 1, RewardManager.LockType.Insert, UnlockManager.UnLockType.UnLockFree);
        return bar;
    }
}
