/*
 * Builds the waffle-making scene. It first creates a module with a list of ingredient menu
 * entries, then Step0 with ingredient names in the same order as those entries. Step1 through
 * Step11 each get a step object, a matching Step component, and the sprites, tools, containers,
 * sliders, taps and locks that step drives. Small builders at the bottom give repeated shapes the
 * same sizes and art paths: spoons, bowls, eggs, makers, hints and topping bars. The canvas, its
 * CanvasScaler and the deco holder are created once and handed to several steps.
 */
using System.Collections.Generic;
using Module4_WafflesScene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Prefix for every waffle Resources path built below.
    /// </summary>
    const string WaffleArt = "4Waffles_cut/";

    static void BuildWaffles()
    {
        // The module must exist first, because its referenceCanvas supplies the canvas and scaler
        // used by later steps.
        WaffleController module = NewModule<WaffleController>(4, 3, MenuLayer.eggx2, MenuLayer.sugar10g, MenuLayer.flour300g, MenuLayer.water300ml,
            MenuLayer.butter40g, MenuLayer.salt10g, MenuLayer.fruits50g, MenuLayer.syrup10g, MenuLayer.sprincles20g, MenuLayer.candies50g);
        Transform canvas = module.referenceCanvas.transform;
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        // An object named GameLayer must already exist here. GameObject.Find returns null
        // otherwise, and reading transform then throws.
        Transform gameLayer = GameObject.Find("GameLayer").transform;
        module.bglight = NewSprite("bglight", gameLayer, 0, 2, WaffleArt + "bglight.png").gameObject;
        // One deco object under GameLayer is assigned to both Step10 and Step11, so both steps
        // work on the same object.
        GameObject deco = NewObject("deco", gameLayer);
        NewStep0(module, "egg", "sugar", "flour", "water", "butter", "salt", "fruits", "syrup", "sprinkles", "candies");

        // In Step1 the two eggs and their shadows share x positions -3.5 and -2.3. Tapping an egg
        // calls CrackEgg1 or CrackEgg2, and the spoon is aimed at the bowl.
        Transform t = NewStep(module, "Step1");
        Step1 step1 = t.gameObject.AddComponent<Step1>();
        step1.spotLight = NewSprite("spotLight", t, 0, 2, WaffleArt + "spotlight.png").gameObject;
        step1.bowl = WaffleBowl(t, 0, -1.5f, true);
        step1.egg1 = WaffleEgg(t, "Egg1", -3.5f, step1.CrackEgg1);
        step1.egg2 = WaffleEgg(t, "Egg2", -2.3f, step1.CrackEgg2);
        step1.m_shadow1 = NewSprite("shadow1", t, -3.5f, 0, WaffleArt + "egg_shadow.png").gameObject;
        step1.m_shadow2 = NewSprite("shadow2", t, -2.3f, 0, WaffleArt + "egg_shadow.png").gameObject;
        step1.sugar = NewSprite("sugar", t, 3.5f, -2, WaffleArt + "sugar.png").gameObject;
        step1.spoon = WaffleSpoon(t, step1.bowl, new Vector3(1.2f, 1.5f, 0));

        // In Step2 the bowl is built without PourLogic. The sieve gets PourLogic and container
        // setup instead, so it is the spoon's target. Tapping the sieve calls OnShakeSieve.
        t = NewStep(module, "Step2");
        Step2 step2 = t.gameObject.AddComponent<Step2>();
        step2.bowl = WaffleBowl(t, 0, -2, false);
        step2.sieve = NewItem("sieve", t, 0, 1, WaffleArt + "sieve.png", 2.4f, 1);
        step2.sieve.AddComponent<PourLogic>();
        AddContainer(step2.sieve);
        // The rect is (x, y, width, height), giving a 1.6 by 1.5 area whose corner sits 0.3 below
        // the sieve origin.
        step2.sieve.AddComponent<FlourFall>().powderRect = new Rect(0, -0.3f, 1.6f, 1.5f);
        OnTap(step2.sieve, step2.OnShakeSieve);
        step2.flour = NewSprite("flour", t, 3.5f, -2.2f, WaffleArt + "flour.png").gameObject;
        step2.spoon = WaffleSpoon(t, step2.sieve, new Vector3(1.2f, 1.2f, 0));

        // In Step3 the salt shaker and kettle are both aimed at the bowl, each with its own
        // offset. Tapping the butter calls CrackButter.
        t = NewStep(module, "Step3");
        Step3 step3 = t.gameObject.AddComponent<Step3>();
        step3.referenceCanvas = scaler;
        step3.bowl = WaffleBowl(t, 0, -1.5f, true);
        step3.salt = AddPour(NewTool("Salt", t, 3.5f, 0.8f, WaffleArt + "Salt.png", 0.6f, 1, new Vector2(0, 0.5f)), step3.bowl, new Vector3(0.5f, 2, 0));
        NewSprite("shadow", step3.salt.transform, 0.1f, -0.5f, WaffleArt + "salt_shadow.png");
        step3.kettle = AddPour(NewTool("Kettle", t, -3.5f, 0.5f, WaffleArt + "Kettle.png", 1.5f, 1.2f, new Vector2(0.7f, 0.3f)), step3.bowl, new Vector3(-1.5f, 1.8f, 0));
        step3.kettle.AddComponent<DynamicAsset>();
        step3.plate = NewSprite("plate", t, 3.5f, -2, WaffleArt + "2-4/plate.png").gameObject;
        step3.butter = NewTool("Butter", t, 3.5f, -1.8f, WaffleArt + "Butter.png", 1, 0.6f);
        step3.butter.AddComponent<DynamicAsset>();
        OnTap(step3.butter, step3.CrackButter);

        // In Step4 each blender gets MixLogic and a CreamBit particle child. The electric one also
        // gets a looping mixer animation.
        t = NewStep(module, "Step4");
        Step4 step4 = t.gameObject.AddComponent<Step4>();
        step4.bg = WaffleAsset(t, "bg", 0, 0, null);
        step4.bowl = WaffleBowl(t, 0, -1.5f, true);
        step4.normalBlender = NewTool("NormalBlender", t, 3.5f, 0.5f, WaffleArt + "NormalBlender.png", 0.6f, 2);
        step4.normalBlender.AddComponent<MixLogic>();
        step4.normalBlender.AddComponent<DynamicAsset>();
        NewObject("CreamBit", step4.normalBlender.transform).AddComponent<Particle2DSystem>();
        step4.m_normalshadow = NewSprite("normalshadow", t, 3.7f, 0.3f, WaffleArt + "5-6/shadow.png").gameObject;
        step4.elecBlender = NewTool("ElecBlender", t, -3.5f, 0.5f, WaffleArt + "ElecBlender.png", 1, 2);
        step4.elecBlender.AddComponent<MixLogic>();
        WaffleAsset(step4.elecBlender.transform, "mixer", 0, 0, null).AddComponent<AnimationHelp>().m_loop = true;
        NewObject("CreamBit", step4.elecBlender.transform).AddComponent<Particle2DSystem>();
        step4.m_elecshadow = NewSprite("elecshadow", t, -3.3f, 0.3f, WaffleArt + "5-6/shadow.png").gameObject;
        // The progress slider is parented to the canvas rather than the step, so it is UI, not a
        // world sprite.
        step4.progressSlider = NewProgress(canvas, "progressSlider", "Star1", "Star2", "Star3");

        // Step5 places three makers at x -3, 0 and 3. Each tap passes that maker to SelectMaker,
        // and targetPos sits at (0, -1.2) in the step.
        t = NewStep(module, "Step5");
        Step5 step5 = t.gameObject.AddComponent<Step5>();
        step5.maker1 = WaffleMaker(t, "Maker1", -3, step5.SelectMaker);
        step5.maker2 = WaffleMaker(t, "Maker2", 0, step5.SelectMaker);
        step5.maker3 = WaffleMaker(t, "Maker3", 3, step5.SelectMaker);
        step5.targetPos = NewObject("targetPos", t);
        step5.targetPos.transform.localPosition = new Vector3(0, -1.2f, 0);
        AddLocks(t.gameObject, "waffle_maker", 2, RewardManager.LockType.Order, UnlockManager.UnLockType.UnLockFree, step5.maker1, step5.maker2, step5.maker3);

        // In Step6 the liquid butter is aimed at the maker top, which is built with PourLogic. Its
        // spray child starts hidden.
        t = NewStep(module, "Step6");
        Step6 step6 = t.gameObject.AddComponent<Step6>();
        step6.bg = WaffleAsset(t, "bg", 0, 0, null);
        step6.referenceCanvas = scaler;
        step6.maker = WaffleMakerTop(t, "maker", true);
        step6.solidButter = NewTool("SolidButter", t, 3.5f, 1, WaffleArt + "SolidButter.png", 1, 0.6f);
        step6.solidButter.AddComponent<DynamicAsset>();
        step6.solidButter.AddComponent<AnimationHelp>();
        step6.liquidButter = AddPour(NewTool("LiquidButter", t, -3.5f, 0.5f, WaffleArt + "LiquidButter.png", 0.8f, 1.6f), step6.maker, new Vector3(-1, 1.5f, 0));
        NewSprite("shadow", step6.liquidButter.transform, 0.1f, -0.8f, WaffleArt + "7-8/shadow.png");
        NewSprite("spray", step6.liquidButter.transform, 0.5f, 0.6f, WaffleArt + "7-8/spray.png").gameObject.SetActive(false);
        step6.plate = NewSprite("plate", t, 3.5f, 0.7f, WaffleArt + "7-8/plate.png").gameObject;

        // In Step7 the spoon is built with a null target and the disAppearAffterEffect flag set to
        // false. Both mixture sprites start hidden.
        t = NewStep(module, "Step7");
        Step7 step7 = t.gameObject.AddComponent<Step7>();
        step7.maker = WaffleMakerTop(t, "maker", true);
        step7.bowl = NewSprite("bowl", t, 3.5f, -1.5f, WaffleArt + "9/bowl.png").gameObject;
        step7.spoon = AddPour(NewTool("Spoon", t, 3.5f, 0, WaffleArt + "Spoon.png", 1.4f, 0.6f), null, new Vector3(0.8f, 0.8f, 0));
        step7.spoon.AddComponent<DynamicAsset>();
        step7.spoon.GetComponent<PourTool>().disAppearAffterEffect = false;
        step7.mixture1 = NewSprite("mixture1", t, 0, 0, WaffleArt + "9/mixture.png").gameObject;
        step7.mixture2 = NewSprite("mixture2", t, 0, 0, WaffleArt + "9/mixture.png").gameObject;
        step7.mixture1.SetActive(false);
        step7.mixture2.SetActive(false);
        // The four points form a 2 by 2 grid at x -0.6 and 0.6 and y -0.5 and -1.2.
        step7.pos1 = WafflePoint(t, "pos1", -0.6f, -0.5f);
        step7.pos2 = WafflePoint(t, "pos2", -0.6f, -1.2f);
        step7.pos3 = WafflePoint(t, "pos3", 0.6f, -0.5f);
        step7.pos4 = WafflePoint(t, "pos4", 0.6f, -1.2f);

        // In Step8 the maker top is built without PourLogic, and tapping it calls Cover. The on
        // and off switches share position (3, -2), as do the two lights at (2.3, -2).
        t = NewStep(module, "Step8");
        Step8 step8 = t.gameObject.AddComponent<Step8>();
        step8.makerbefore = WaffleMakerTop(t, "makerbefore", false);
        OnTap(step8.makerbefore, step8.Cover);
        step8.maker = WaffleAsset(t, "maker", 0, -1, null);
        step8.makefinish = WaffleAsset(t, "makefinish", 0, -1, null);
        step8.cover = WaffleAsset(t, "cover", 0, 0, null);
        step8.switchOff = NewItem("switchOff", t, 3, -2, WaffleArt + "switchOff.png", 0.8f, 0.8f);
        OnTap(step8.switchOff, step8.TurnOn);
        step8.switchOn = NewItem("switchOn", t, 3, -2, WaffleArt + "switchOn.png", 0.8f, 0.8f);
        OnTap(step8.switchOn, step8.TurnOff);
        step8.indicatelight = NewSprite("indicatelight", t, 2.3f, -2, WaffleArt + "9/light.png").gameObject;
        step8.finishlight = NewSprite("finishlight", t, 2.3f, -2, WaffleArt + "9/finishlight.png").gameObject;
        step8.progressSlider = NewProgress(canvas, "bakeSlider", "Star1", "Star2", "Right");
        step8.smoke1 = NewObject("smoke1", t);
        // With playOnAwake off, the smoke starts only when played.
        step8.smoke1.AddComponent<ParticleSystem>().playOnAwake = false;
        step8.smoke2 = NewObject("smoke2", t);
        step8.smoke2.AddComponent<ParticleSystem>().playOnAwake = false;

        // In Step9 the cutter and three hidden hints each carry CutLogic. Each hint also gets a
        // painter and a completion checker.
        t = NewStep(module, "Step9");
        Step9 step9 = t.gameObject.AddComponent<Step9>();
        step9.bg = WaffleAsset(t, "bg", 0, 0, null);
        step9.waffle = WaffleAsset(t, "waffle", 0, -0.5f, null);
        step9.edge = WaffleAsset(t, "edge", 0, -0.5f, null);
        step9.cutter = NewTool("Cutter", t, 3.5f, 1.5f, WaffleArt + "Cutter.png", 0.6f, 1.2f, new Vector2(0, -0.5f));
        step9.cutter.AddComponent<CutLogic>();
        step9.cutter.AddComponent<AnimationHelp>();
        step9.hint1 = WaffleHint(t, "hint1");
        step9.hint2 = WaffleHint(t, "hint2");
        step9.hint3 = WaffleHint(t, "hint3");
        step9.progressSlider = NewProgress(canvas, "cutSlider", "Star1", "Star2", "Star3");
        step9.lineList = new List<GameObject>();
        // Four iterations, i = 1 to 4, add line1 to line4 from the 10-11 folder, all at (0, -0.5).
        for (int i = 1; i <= 4; i++)
        {
            step9.lineList.Add(NewSprite("line" + i, t, 0, -0.5f, WaffleArt + "10-11/line" + i + ".png").gameObject);
        }

        // In Step10 the three waffle items overlap at (0, -0.5), and a 4 by 3 collider area is
        // centred on them. The four topping bars live on the canvas.
        t = NewStep(module, "Step10");
        Step10 step10 = t.gameObject.AddComponent<Step10>();
        step10.bg = WaffleAsset(t, "bg", 0, 0, null);
        step10.deco = deco;
        step10.waffle1 = NewItem("waffle1", t, 0, -0.5f, WaffleArt + "waffle1.png", 3, 2.4f);
        step10.waffle2 = NewItem("waffle2", t, 0, -0.5f, WaffleArt + "waffle2.png", 3, 2.4f);
        step10.waffle3 = NewItem("waffle3", t, 0, -0.5f, WaffleArt + "waffle3.png", 3, 2.4f);
        step10.syrup = WaffleAsset(t, "syrup", 0, -0.5f, null);
        step10.area = NewObject("area", t);
        step10.area.transform.localPosition = new Vector3(0, -0.5f, 0);
        step10.area.AddComponent<BoxCollider2D>().size = new Vector2(4, 3);
        step10.syrupScroll = WaffleBar(canvas, "syrupScroll", step10.SelectSyrup);
        step10.candyScroll = WaffleBar(canvas, "candyScroll", step10.SelectCandy);
        step10.sprincleScroll = WaffleBar(canvas, "sprincleScroll", step10.SelectSprincle);
        step10.fruitsScroll = WaffleBar(canvas, "fruitsScroll", step10.SelectFruits);
        step10.toggleList = new List<Toggle>();
        // Tab names and handlers pair up by order: syrup, candy, sprincle, fruits.
        step10.toggleGroup = NewTabs(canvas, new Vector2(-440, 150), new Vector2(0, -130), new Vector2(110, 110), step10.toggleList,
            new[] { "syrup", "candy", "sprincle", "fruits" }, step10.SwitchSyrup, step10.SwitchCandy, step10.SwitchSprincle, step10.SwitchFruits);

        // In Step11 the list gathers six DynamicAssets with explicit urls: bg, plate, fork and
        // three waffles. Syrup is left out because its url is null.
        t = NewStep(module, "Step11");
        Step11 step11 = t.gameObject.AddComponent<Step11>();
        step11.deco = deco;
        List<GameObject> loaded = new List<GameObject>
        {
            WaffleAsset(t, "bg", 0, 0, "bg_display/bg3.png"),
            WaffleAsset(t, "plate", 0, -0.7f, WaffleArt + "10-11/plate.png"),
            WaffleAsset(t, "fork", 3, -1, WaffleArt + "10-11/fork.png")
        };
        step11.waffle1 = WaffleAsset(t, "waffle1", 0, -0.5f, WaffleArt + "10-11/1.png");
        step11.waffle2 = WaffleAsset(t, "waffle2", 0, -0.5f, WaffleArt + "10-11/2.png");
        step11.waffle3 = WaffleAsset(t, "waffle3", 0, -0.5f, WaffleArt + "10-11/3.png");
        loaded.AddRange(new[] { step11.waffle1, step11.waffle2, step11.waffle3 });
        // Adding listeners after WaffleAsset has set the urls still works. DynamicAsset raises
        // onInited from Update, not while it loads, so each loaded sprite triggers one InitCount
        // call.
        foreach (GameObject go in loaded)
        {
            go.GetComponent<DynamicAsset>().onInited.AddListener(step11.InitCount);
        }
        step11.syrup = WaffleAsset(t, "syrup", 0, -0.5f, null);
        step11.area = NewObject("area", t);
        step11.area.transform.localPosition = new Vector3(0, -0.5f, 0);
        step11.area.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 1.8f);
        // The final image is scaled 2.4 times, gets a painter, a checker and ScreenCapture, and
        // starts hidden.
        step11.finalFood = NewSprite("finalFood", t, 0, -0.5f, WaffleArt + "10-11/final.png").gameObject;
        step11.finalFood.transform.localScale = new Vector3(2.4f, 2.4f, 1);
        step11.finalFood.AddComponent<RenderTexturePainter>();
        step11.finalFood.AddComponent<PaintCompleteChecker>();
        step11.finalFood.AddComponent<ScreenCapture>();
        step11.finalFood.SetActive(false);
    }

    /// <summary>
    /// Every spoon from this helper starts at (3.5, -0.8) with a food sprite child. Only the target
    /// and offset change between steps.
    /// </summary>
    static GameObject WaffleSpoon(Transform step, GameObject target, Vector3 offset)
    {
        GameObject spoon = AddPour(NewTool("Spoon", step, 3.5f, -0.8f, WaffleArt + "Spoon.png", 1.4f, 0.6f, new Vector2(-0.6f, 0)), target, offset);
        NewSprite("food", spoon.transform, -0.5f, 0.05f, WaffleArt + "spoon_food.png");
        return spoon;
    }

    /// <summary>
    /// The sprite first comes from WaffleArt plus the name. The url passed in, which may be null,
    /// is then handed to a DynamicAsset on the same object.
    /// </summary>
    static GameObject WaffleAsset(Transform parent, string name, float x, float y, string url)
    {
        GameObject go = NewSprite(name, parent, x, y, WaffleArt + name + ".png").gameObject;
        go.AddComponent<DynamicAsset>().url = url;
        return go;
    }

    /// <summary>
    /// Every bowl is a 3 by 1.5 container. PourLogic is added only when pour is true, which is in
    /// Step1, Step3 and Step4.
    /// </summary>
    static GameObject WaffleBowl(Transform step, float x, float y, bool pour)
    {
        GameObject bowl = AddContainer(NewItem("Bowl", step, x, y, WaffleArt + "Bowl.png", 3, 1.5f));
        if (pour)
        {
            bowl.AddComponent<PourLogic>();
        }
        return bowl;
    }

    /// <summary>
    /// Eggs sit at y 0.5, and their art file matches the name.
    /// </summary>
    static GameObject WaffleEgg(Transform step, string name, float x, UnityAction crack)
    {
        GameObject egg = NewTool(name, step, x, 0.5f, WaffleArt + name + ".png", 0.8f, 1);
        egg.AddComponent<DynamicAsset>();
        egg.AddComponent<AnimationHelp>();
        OnTap(egg, crack);
        return egg;
    }

    static GameObject WaffleMaker(Transform step, string name, float x, UnityAction<GameObject> select)
    {
        GameObject maker = NewItem(name, step, x, 1.5f, WaffleArt + name + ".png", 3, 2);
        maker.transform.localScale = Vector3.one * 0.5f;
        // The lambda captures this maker, so SelectMaker receives the one tapped.
        OnTap(maker, () => select(maker));
        return maker;
    }

    /// <summary>
    /// Maker tops sit at (0, -1) and get a DynamicAsset. Each has an oil child, built with a null
    /// url and hidden.
    /// </summary>
    static GameObject WaffleMakerTop(Transform step, string name, bool pour)
    {
        GameObject maker = NewItem(name, step, 0, -1, WaffleArt + name + ".png", 3, 2);
        maker.AddComponent<DynamicAsset>();
        if (pour)
        {
            maker.AddComponent<PourLogic>();
        }
        WaffleAsset(maker.transform, "oil", 0, 0, null).SetActive(false);
        return maker;
    }

    /// <summary>
    /// An empty marker that only holds a local position.
    /// </summary>
    static GameObject WafflePoint(Transform step, string name, float x, float y)
    {
        GameObject go = NewObject(name, step);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Hints load art from the 10-11 folder and start hidden.
    /// </summary>
    static GameObject WaffleHint(Transform step, string name)
    {
        GameObject hint = NewItem(name, step, 0, -0.5f, WaffleArt + "10-11/" + name + ".png", 3, 2);
        hint.AddComponent<CutLogic>();
        hint.AddComponent<RenderTexturePainter>();
        hint.AddComponent<PaintCompleteChecker>();
        hint.SetActive(false);
        return hint;
    }

    /// <summary>
    /// Each bar sits at (420, 0) on the canvas, is 160 by 600, and gets locks under its own name.
    /// </summary>
    static GameObject WaffleBar(Transform canvas, string name, UnityAction<GameObject> select)
    {
        GameObject bar = NewBar(canvas, name, new Vector2(420, 0), new Vector2(160, 600), 3, 150, select);
        AddLocks(bar, name, 2, RewardManager.LockType.Order, UnlockManager.UnLockType.UnLockFree);
        return bar;
    }
}
