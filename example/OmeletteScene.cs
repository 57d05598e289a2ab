/*
 * Builds the omelette cooking module: NewModule with foodID 1 and a six-ingredient menu, then
 * Step0, then Step1 through Step11, each an inactive child of Steps whose fields are filled here.
 * Most sprites come from the Dynamic helpers, which create an empty sprite, put it on the Item
 * sorting layer and give the image path to a DynamicAsset. Tool, Food, Bowl, Whisk and Shaker add
 * dragging, containers, pouring and mixing on top of that. Some objects are shared between steps:
 * bg between Step1 and Step8, the omeletteup, omelettedown and deco objects under Table among the
 * later steps, and Step10's two mask materials with Step11.
 */
using System.Collections.Generic;
using Module1_OmeletteScene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Path prefixes that are joined with file names to form DynamicAsset urls.
    /// </summary>
    const string Make1 = "1omellette_cut/make1/";
    const string Make2 = "1omellette_cut/make2/";
    const string Decoration = "1omellette_cut/decoration/";

    static void BuildOmelette()
    {
        // lockIndex -1 makes NewModule set the lock range to begin 5, end 0.
        OmeletteController module = NewModule<OmeletteController>(1, -1, MenuLayer.eggx3, MenuLayer.salt5g,
            MenuLayer.blackpepper5g, MenuLayer.butter20g, MenuLayer.oliveoil30ml, MenuLayer.veggiesmeats50g);
        NewStep0(module, "egg", "salt", "pepper", "butter", "oil", "veggies");
        Transform canvas = module.referenceCanvas.transform;
        // Gets the GameLayer object that NewModule just created, by looking it up by name.
        Transform layer = GameObject.Find("GameLayer").transform;
        module.bglight = NewSprite("bglight", layer, 0, 2, "omelette/light").gameObject;
        GameObject bg = Dynamic("bg", layer, 0, 0, "bg_display/bg1.png");
        // Dynamic has already set the Item layer, so this line must come after it to move the
        // background back to Default.
        bg.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        // Table sits at (0.5, -0.3). The omelettes, Area colliders and finalFood in later steps
        // use the same y.
        Transform table = NewObject("Table", layer).transform;
        table.position = new Vector3(0.5f, -0.3f, 0);
        GameObject up = Dynamic("omeletteup", table, 0, 0, "1omellette_cut/make3/omeletteup.png");
        GameObject down = Dynamic("omelettedown", table, 0, 0, "1omellette_cut/make3/omelettedown.png");
        // The finished omelette halves start hidden. The same instances are given to Step9, Step10
        // and Step11.
        up.SetActive(false);
        down.SetActive(false);
        GameObject deco = NewObject("deco", table);

        Transform t = NewStep(module, "Step1");
        Step1 step1 = t.gameObject.AddComponent<Step1>();
        step1.bg = bg;
        step1.spotLight = Dynamic("spotLight", t, 0, 1, "bg_display/spotlight.png");
        step1.spotLight.SetActive(false);
        step1.bowl = Bowl("Bowl", t);
        GameObject[] eggs = new GameObject[3];
        GameObject[] shadows = new GameObject[3];
        // The eggs stand in a column at x 3.2 with y -2, -0.6 and 0.8. Each shadow is 0.5 below
        // its egg.
        for (int i = 0; i < 3; i++)
        {
            eggs[i] = Tool("Egg" + (i + 1), t, 3.2f, -2 + 1.4f * i, Make1 + "egg.png", 0.8f, 1);
            eggs[i].AddComponent<AnimationHelp>();
            shadows[i] = Dynamic("shadow" + (i + 1), t, 3.2f, -2.5f + 1.4f * i, Make1 + "shadow.png");
        }
        step1.egg1 = eggs[0];
        step1.egg2 = eggs[1];
        step1.egg3 = eggs[2];
        step1.m_shadow1 = shadows[0];
        step1.m_shadow2 = shadows[1];
        step1.m_shadow3 = shadows[2];
        // Each egg is wired to its own crack handler, matched by index.
        OnTap(eggs[0], step1.CrackEgg1);
        OnTap(eggs[1], step1.CrackEgg2);
        OnTap(eggs[2], step1.CrackEgg3);

        t = NewStep(module, "Step2");
        Step2 step2 = t.gameObject.AddComponent<Step2>();
        step2.bowl = Bowl("Bowl", t);
        step2.agitator = Whisk(t);
        step2.m_shadow = Dynamic("shadow", t, 3, -0.8f, Make1 + "shadow.png");
        step2.progressSlider1 = NewProgress(t, "Progress", "Star1", "Star2", "Star3");

        t = NewStep(module, "Step3");
        Step3 step3 = t.gameObject.AddComponent<Step3>();
        // The extra argument becomes the Container's only food entry.
        step3.bowl = Bowl("Bowl", t, Make1 + "stir4.png");
        step3.salt = Shaker("Salt", t, -3, step3.bowl);
        step3.pepper = Shaker("Pepper", t, 3, step3.bowl);

        t = NewStep(module, "Step4");
        Step4 step4 = t.gameObject.AddComponent<Step4>();
        step4.bowl = Bowl("Bowl", t, Make1 + "stir4.png");
        step4.agitator = Whisk(t);
        // This shadow is a child of the whisk, so it moves with it.
        Dynamic("shadow", step4.agitator.transform, 0, -1.3f, Make1 + "shadow.png");
        step4.progressSlider1 = NewProgress(t, "Progress", "Star1", "Star2", "Star3");

        t = NewStep(module, "Step5");
        Step5 step5 = t.gameObject.AddComponent<Step5>();
        step5.referenceCanvas = canvas.GetComponent<CanvasScaler>();
        step5.pot = Bowl("Pot", t);
        // Bowl adds PourLogic only to objects named Bowl, so the pot gets it here.
        step5.pot.AddComponent<PourLogic>();
        step5.plate = Dynamic("plate", t, -3, -1.2f, Make2 + "plate.png");
        step5.butter = Tool("Butter", t, -3, -0.9f, "4Waffles_cut/2-4/butter1.png", 1, 0.8f);
        OnTap(step5.butter, step5.CrackButter);
        step5.olive = Shaker("Olive", t, 3, step5.pot);
        // Depends on the child named shadow that Shaker creates, so this line must follow the
        // Shaker call.
        step5.m_oliveshadow = step5.olive.transform.Find("shadow").gameObject;

        t = NewStep(module, "Step6");
        Step6 step6 = t.gameObject.AddComponent<Step6>();
        step6.pot = Bowl("Pot", t);
        // Food gives the bowl a 2.4 by 1.6 collider and one container food.
        step6.bowl = Food("Bowl", t, 2.8f, 1.2f, Make1 + "bowl.png", 2.4f, 1.6f, Make1 + "stir7.png");
        OnTap(step6.bowl, step6.OnBowlClick);
        step6.progressSlider = NewProgress(t, "Progress", "Star1", "Star2", "Star3");
        step6.gas = Dynamic("gas", t, 0, -2.8f, Make2 + "gas.png");

        t = NewStep(module, "Step7");
        Step7 step7 = t.gameObject.AddComponent<Step7>();
        step7.pot = Bowl("Pot", t, Make2 + "omelet5.png");
        // Passing a width sends Dynamic through NewItem, so this omelette gets a 2.4 by 1.4
        // collider. Calls without a size get no collider.
        step7.omelette = Dynamic("omelette", t, 0, -1.4f, Make2 + "omelet5.png", 2.4f, 1.4f);
        step7.omelette.AddComponent<PutLogic>();
        step7.shovel = Tool("Shovel", t, 3.5f, 0.5f, Make2 + "shovel.png", 0.8f, 2.5f);
        step7.fire = Dynamic("fire", t, 0, -2.8f, Make2 + "fire.png");
        step7.gas = Dynamic("gas", t, 0, -2.8f, Make2 + "gas.png");
        step7.progressSlider = NewProgress(t, "Progress", "Star1", "Star2", "Star3");

        t = NewStep(module, "Step8");
        Step8 step8 = t.gameObject.AddComponent<Step8>();
        step8.bg = bg;
        // Every Bar is the same vertical six-slot list on the left of the canvas. Bars differ only
        // in name, handler and lock key.
        step8.sprincleScroll = Bar(canvas, "sprincleScroll", step8.SelectSprincle);
        step8.FoodLayerMask = LayerMask.GetMask("Food");
        step8.omelette = Dynamic("omelette", t, 0.5f, -0.3f, Make2 + "omelet5.png", 2.6f, 1.6f);
        // The omelette is put on the Food layer, which FoodLayerMask selects.
        step8.omelette.layer = LayerMask.NameToLayer("Food");
        step8.deco = deco;

        t = NewStep(module, "Step9");
        Step9 step9 = t.gameObject.AddComponent<Step9>();
        step9.omelette = Dynamic("omelette", t, 0.5f, -0.3f, Make2 + "omelet5.png", 2.6f, 1.6f);
        OnTap(step9.omelette, step9.OnClickOmelette);
        step9.omeletteup = up;
        step9.omelettedown = down;
        step9.deco1 = deco;

        t = NewStep(module, "Step10");
        Step10 step10 = t.gameObject.AddComponent<Step10>();
        Table(step10, up, down, deco);
        step10.drinkScroll = Bar(canvas, "drinkScroll", step10.SelectDrink);
        step10.sweetScroll = Bar(canvas, "sweetScroll", step10.SelectSweet);
        step10.plateScroll = Bar(canvas, "plateScroll", step10.SelectPlate);
        step10.spoonScroll = Bar(canvas, "spoonScroll", step10.SelectSpoon);
        step10.toggleList = new List<Toggle>();
        step10.toggleGroup = NewTabs(canvas, new Vector2(-300, 330), new Vector2(110, 0), new Vector2(100, 60), step10.toggleList,
            new[] { "drinks", "sweet", "plate", "spoon" }, step10.SwitchDrinks, step10.SwitchSweet, step10.SwitchPlate, step10.SwitchSpoon);
        // Two separate material instances that use the same shader. Step11 reuses these exact
        // objects.
        step10.drinkMaskMat1 = new Material(Shader.Find("Custom/SpriteMask"));
        step10.drinkMaskMat2 = new Material(Shader.Find("Custom/SpriteMask"));

        t = NewStep(module, "Step11");
        Step11 step11 = t.gameObject.AddComponent<Step11>();
        GameObject[] set = Table(step11, up, down, deco);
        // Indexes 0, 1, 3 and 4 of Table's result are plate, spoon, sweetplate and sweet. The
        // drink and the shared objects get no InitCount listener.
        foreach (GameObject go in new[] { set[0], set[1], set[3], set[4] })
        {
            go.GetComponent<DynamicAsset>().onInited.AddListener(step11.InitCount);
        }
        step11.FoodLayerMask = LayerMask.GetMask("Food");
        // Drop areas are centred at x 0.65 and 1.85. The second x matches the sweetplate placed by
        // Table.
        step11.omeletteArea = Area("omeletteArea", t, 0.65f, 1.1f);
        step11.sweetArea = Area("sweetArea", t, 1.85f, 1.3f);
        step11.finalFood = NewObject("finalFood", t);
        // finalFood starts hidden at (1.3, -0.3) with a 2.4 by 1 collider.
        step11.finalFood.transform.position = new Vector3(1.3f, -0.3f, 0);
        step11.finalFood.AddComponent<SpriteRenderer>().sortingLayerName = "Item";
        step11.finalFood.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 1);
        step11.finalFood.AddComponent<RenderTexturePainter>();
        step11.finalFood.AddComponent<PaintCompleteChecker>();
        step11.finalFood.AddComponent<ScreenCapture>();
        step11.finalFood.SetActive(false);
        step11.drinkMaskMat1 = step10.drinkMaskMat1;
        step11.drinkMaskMat2 = step10.drinkMaskMat2;
    }

    static GameObject Dynamic(string name, Transform parent, float x, float y, string url, float width = 0, float height = 0)
    {
        // A positive width goes through NewItem to get a collider of that size, while zero gives a
        // plain sprite. Both are created with no sprite and take their image from the url.
        return Dynamic(width > 0 ? NewItem(name, parent, x, y, null, width, height) : NewSprite(name, parent, x, y, null).gameObject, url);
    }

    static GameObject Dynamic(GameObject go, string url)
    {
        // Needs a SpriteRenderer on go. The sorting layer is always set to Item, and a caller that
        // wants another layer must set it afterwards.
        go.GetComponent<SpriteRenderer>().sortingLayerName = "Item";
        go.AddComponent<DynamicAsset>().url = url;
        return go;
    }

    static GameObject Tool(string name, Transform parent, float x, float y, string url, float width, float height, Vector2? trigger = null)
    {
        return Dynamic(NewTool(name, parent, x, y, null, width, height, trigger), url);
    }

    static GameObject Food(string name, Transform parent, float x, float y, string url, float width, float height, params string[] food)
    {
        return AddContainer(Dynamic(name, parent, x, y, url, width, height), food);
    }

    static GameObject Bowl(string name, Transform step, params string[] food)
    {
        // The name decides the image: Pot uses the pan from Make2, and any other name uses the
        // bowl from Make1. All of them share position (0, -1.5) and a 3.5 by 2 collider.
        GameObject go = Food(name, step, 0, -1.5f, (name == "Pot" ? Make2 + "pan" : Make1 + "bowl") + ".png", 3.5f, 2, food);
        if (name == "Bowl")
        {
            go.AddComponent<PourLogic>();
        }
        return go;
    }

    static GameObject Whisk(Transform step)
    {
        GameObject go = Tool("Agitator", step, 3, 0.5f, Make1 + "agitator1.png", 0.8f, 2);
        go.AddComponent<MixLogic>();
        // The CreamBit particle child does not start playing on its own.
        NewObject("CreamBit", go.transform).AddComponent<Particle2DSystem>().playOnAwake = false;
        return go;
    }

    static GameObject Shaker(string name, Transform step, float x, GameObject target)
    {
        // The image file is the lower-cased name, so Salt gives salt.png. The trigger sits 0.8
        // above the shaker.
        GameObject go = Tool(name, step, x, 0.5f, Make1 + name.ToLower() + ".png", 0.8f, 1.6f, new Vector2(0, 0.8f));
        // The pour offset points away from the centre: x -3 gives -1.5 and x 3 gives 1.5, with y
        // always 1.8.
        AddPour(go, target, new Vector3(x > 0 ? 1.5f : -1.5f, 1.8f, 0));
        Dynamic("shadow", go.transform, 0, -0.9f, Make1 + "shadow.png");
        return go;
    }

    static GameObject Bar(Transform canvas, string name, UnityAction<GameObject> select)
    {
        // Width 90 is less than height 540, so NewBar uses the vertical layout. Six slots of 90
        // fill the 540 height exactly.
        GameObject bar = NewBar(canvas, name, new Vector2(-430, 0), new Vector2(90, 540), 6, 90, select);
        // Lock keys are prefixed with omelette_, begin at index 4, and use Order locking with ad
        // unlocks.
        AddLocks(bar, "omelette_" + name, 4, RewardManager.LockType.Order, UnlockManager.UnLockType.UnLockAds);
        return bar;
    }

    static GameObject[] Table(StepBase owner, params GameObject[] shared)
    {
        Transform step = owner.transform;
        GameObject plate = Dynamic("plate", step, 0.5f, -0.5f, Decoration + "plate/1.png");
        GameObject spoon = Dynamic("spoon", step, -1.2f, -0.8f, Decoration + "spoon/1.png");
        GameObject drink = Food("drink", step, -3, 0.3f, "", 1.5f, 2.2f);
        drink.layer = LayerMask.NameToLayer("Food");
        Dynamic("Cream", drink.transform, 0, 0, Decoration + "drink/cream.png");
        GameObject sweetplate = Dynamic("sweetplate", step, 1.85f, -0.6f, Decoration + "sweetplate.png");
        GameObject sweet = Dynamic("sweet", sweetplate.transform, 0, 0.25f, Decoration + "Sidedishes/1.png");
        // set and fields are parallel arrays: entry i is stored in the owner's field named
        // fields[i]. shared must hold omeletteup, omelettedown and deco, in that order.
        GameObject[] set = { plate, spoon, drink, sweetplate, sweet, shared[0], shared[1], shared[2] };
        string[] fields = { "plate", "spoon", "drink", "sweetplate", "sweet", "omeletteup", "omelettedown", "deco1" };
        for (int i = 0; i < set.Length; i++)
        {
            // GetField with only a name finds public fields, so each owner type needs public
            // fields with exactly these names. For a missing name GetField returns null, and
            // SetValue then throws.
            owner.GetType().GetField(fields[i]).SetValue(owner, set[i]);
        }
        return set;
    }

    static GameObject Area(string name, Transform step, float x, float width)
    {
        GameObject go = NewObject(name, step);
        // Area colliders are 1 tall at y -0.3, matching the table line, and sit on the Food layer.
        go.layer = LayerMask.NameToLayer("Food");
        go.transform.position = new Vector3(x, -0.3f, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return go;
    }
}
