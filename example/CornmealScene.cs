using System.Collections.Generic;
using Module2_CornmealScene;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildCornmeal()
    {
        CornmealController module = NewModule<CornmealController>(2, 1, MenuLayer.water500ml, MenuLayer.cornmeal500g, MenuLayer.sugar10g, MenuLayer.milk400ml);
        Transform canvas = module.referenceCanvas.transform;
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        Transform layer = GameObject.Find("GameLayer").transform;
        module.bglight = NewSprite("bglight", layer, 0, 2, "2corn_flakes_cut/bglight.png").gameObject;
        GameObject deco = NewObject("deco", layer);
        module.ScreenLock.AddComponent<Button>().onClick.AddListener(() => module.CheckLocked(module.ScreenLock));
        NewStep0(module, "water", "cornmeal", "sugar", "milk");

        Transform t = NewStep(module, "Step1");
        Step1 step1 = t.gameObject.AddComponent<Step1>();
        step1.spotLight = NewSprite("spotLight", t, 0, 2, "2corn_flakes_cut/spotlight.png").gameObject;
        step1.referenceCanvas = scaler;
        step1.pot = CornPot(t, "Pot", 0, -1.5f, true);
        step1.kettle = CornPour(CornTool(t, "Kettle", -3.5f, 1, 1.5f, 1.5f, new Vector2(0.7f, -0.5f)), step1.pot, new Vector3(-1, 2, 0));
        CornFood(step1.kettle.AddComponent<Container>());
        step1.cornmeal = CornPour(CornTool(t, "CornMeal", 3.5f, 1, 1.2f, 1.6f, new Vector2(-0.6f, -0.5f)), step1.pot, new Vector3(1, 2, 0));
        step1.cornmeal.AddComponent<DynamicAsset>();

        t = NewStep(module, "Step2");
        Step2 step2 = t.gameObject.AddComponent<Step2>();
        step2.pot = CornPot(t, "Pot", 0, -1.5f, true);
        step2.sugar = NewSprite("sugar", t, 3.5f, -2, "2corn_flakes_cut/sugar.png").gameObject;
        step2.spoon = CornPour(CornTool(t, "Spoon", 3.5f, -0.5f, 1.2f, 0.6f, new Vector2(-0.5f, 0)), step2.pot, new Vector3(1.2f, 1.5f, 0));

        t = NewStep(module, "Step3");
        Step3 step3 = t.gameObject.AddComponent<Step3>();
        step3.pot = CornPot(t, "Pot", 0, -1.5f, true);
        step3.agitator = CornTool(t, "Agitator", 3.5f, 0.5f, 0.6f, 2, null);
        step3.agitator.AddComponent<MixLogic>();
        step3.agitator.AddComponent<DynamicAsset>();
        NewObject("CreamBit", step3.agitator.transform).AddComponent<Particle2DSystem>();
        NewSprite("shadow", step3.agitator.transform, 0.2f, -0.2f, "2corn_flakes_cut/spatula_shadow.png");
        step3.progressSlider1 = CornSlider(canvas, "progressSlider1", 2);

        t = NewStep(module, "Step4");
        Step4 step4 = t.gameObject.AddComponent<Step4>();
        step4.pot = CornPot(t, "Pot", 0, -1.5f, false);
        CornFood(step4.pot.GetComponent<Container>(), "2corn_flakes_cut/cornmeal3.png");
        NewSprite("bubble", step4.pot.transform, 0, 0.3f, "2corn_flakes_cut/bubble.png").gameObject.SetActive(false);
        step4.progressSlider = CornSlider(canvas, "progressSlider", 3);
        step4.gas = NewSprite("gas", t, 0, -2.6f, "2corn_flakes_cut/gas.png").gameObject;
        step4.fire = NewSprite("fire", t, 0, -2.4f, "2corn_flakes_cut/fire.png").gameObject;
        step4.gas.SetActive(false);
        step4.fire.SetActive(false);

        t = NewStep(module, "Step5");
        Step5 step5 = t.gameObject.AddComponent<Step5>();
        step5.canvas = scaler;
        step5.pot = NewSprite("pot", t, -1.5f, -1.5f, "2corn_flakes_cut/pot.png").gameObject;
        step5.cornflake = NewSprite("cornflake", t, -1.5f, -1.5f, "2corn_flakes_cut/cornflake1.png").gameObject;
        step5.cornflake.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        step5.cornflake.AddComponent<PutLogic>();
        step5.colander = NewSprite("colander", t, 2.5f, -1.8f, "2corn_flakes_cut/colander.png").gameObject;
        step5.spatula = CornTool(t, "Spatula", 3.5f, 1.5f, 0.6f, 2, null);

        t = NewStep(module, "Step6");
        Step6 step6 = t.gameObject.AddComponent<Step6>();
        step6.colander = NewSprite("colander", t, 0, -1.5f, "2corn_flakes_cut/colander.png").gameObject;
        step6.food = NewSprite("food", step6.colander.transform, 0, 0, "2corn_flakes_cut/cornflake0.png").gameObject;
        step6.cornflake = NewSprite("cornflake", t, 0, -1, "2corn_flakes_cut/cornflake1.png").gameObject;
        step6.cornflake.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        step6.cornflake.AddComponent<PutLogic>();
        step6.cornflake.AddComponent<RenderTexturePainter>();
        step6.cornflake.AddComponent<PaintCompleteChecker>();
        step6.spatula = CornTool(t, "Spatula", 3.5f, 1, 0.6f, 2, new Vector2(0, -0.8f));
        step6.spatula.AddComponent<MixLogic>();

        t = NewStep(module, "Step7");
        Step7 step7 = t.gameObject.AddComponent<Step7>();
        step7.bowl = CornBowl(t, "Bowl", -1, -1.5f);
        step7.colander = CornPour(CornItem(t, "colander", 1.5f, -0.5f, 2, 1.2f, new Vector2(-0.8f, -0.3f)), step7.bowl, new Vector3(1.2f, 1.5f, 0));
        step7.food = NewSprite("food", step7.colander.transform, 0, 0.1f, "2corn_flakes_cut/cornflake2.png").gameObject;
        step7.colander.AddComponent<SpriteTouch>().onClick.AddListener(step7.PourCornflake);

        t = NewStep(module, "Step8");
        Step8 step8 = t.gameObject.AddComponent<Step8>();
        step8.bowl = CornBowl(t, "Bowl", -1, -1.5f);
        step8.bowl.AddComponent<PourLogic>();
        NewObject("cornflakecrumb", step8.bowl.transform).AddComponent<ParticleSystem>().playOnAwake = false;
        step8.referenceCanvas = scaler;
        step8.milk = CornPour(CornTool(t, "Milk", 3.5f, 0.5f, 1, 1.6f, new Vector2(-0.6f, -0.6f)), step8.bowl, new Vector3(1.2f, 1.8f, 0));
        step8.milk.AddComponent<DynamicAsset>();

        t = NewStep(module, "Step9");
        Step9 step9 = t.gameObject.AddComponent<Step9>();
        step9.deco = deco;
        step9.bowl = CornBowl(t, "Bowl", 0, -1);
        step9.food = NewSprite("food", t, 0, -1, "2corn_flakes_cut/cornflake3.png").gameObject;
        step9.food.GetComponent<SpriteRenderer>().sortingOrder = 5;
        step9.food.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.2f);
        step9.area = NewObject("area", t);
        step9.area.transform.localPosition = new Vector3(0, -1, 0);
        step9.area.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
        step9.foodMat = Resources.Load<Material>("Materials/myMaterial");
        step9.candyScroll = CornBar(canvas, "candyScroll", step9.SelectCandy);
        step9.sprincleScroll = CornBar(canvas, "sprincleScroll", step9.SelectSprincle);
        step9.fruitsScroll = CornBar(canvas, "fruitsScroll", step9.SelectFruits);
        step9.toggleGroup = NewObject("toggleGroup", canvas);
        step9.toggleGroup.AddComponent<RectTransform>();
        ToggleGroup group = step9.toggleGroup.AddComponent<ToggleGroup>();
        step9.toggleList = new List<Toggle>();
        string[] tabs = { "candy", "sprincle", "fruits" };
        for (int i = 0; i < tabs.Length; i++)
        {
            Toggle toggle = NewImage(tabs[i], step9.toggleGroup.transform, -440, 150 - i * 150, 120, 120).gameObject.AddComponent<Toggle>();
            toggle.group = group;
            toggle.isOn = i == 0;
            step9.toggleList.Add(toggle);
        }
        step9.toggleList[0].onValueChanged.AddListener(on => step9.SwitchCandy(step9.toggleList[0]));
        step9.toggleList[1].onValueChanged.AddListener(on => step9.SwitchSprincle(step9.toggleList[1]));
        step9.toggleList[2].onValueChanged.AddListener(on => step9.SwitchFruits(step9.toggleList[2]));
        step9.toggleGroup.SetActive(false);

        t = NewStep(module, "Step10");
        Step10 step10 = t.gameObject.AddComponent<Step10>();
        step10.deco = deco;
        step10.bowl = CornBowl(t, "Bowl", 0, -1);
        Container bowl = step10.bowl.GetComponent<Container>();
        bowl.m_backTexture = "2corn_flakes_cut/bowl_back.png";
        bowl.m_bodyTexture = "2corn_flakes_cut/bowl_body.png";
        bowl.m_frontTexture = "2corn_flakes_cut/bowl_front.png";
        step10.finalFood = NewSprite("finalFood", t, 0, -1, "2corn_flakes_cut/cornflake3.png").gameObject;
        step10.finalFood.transform.localScale = new Vector3(3, 1.6f, 1);
        step10.finalFood.AddComponent<RenderTexturePainter>();
        step10.finalFood.AddComponent<PaintCompleteChecker>();
        step10.finalFood.AddComponent<ScreenCapture>();
        step10.finalFood.SetActive(false);
        GameObject[] spots = new GameObject[5];
        Vector2[] spotPos = { new Vector2(-0.9f, -0.6f), new Vector2(0, -0.6f), new Vector2(0.9f, -0.6f), new Vector2(-0.45f, -1.3f), new Vector2(0.45f, -1.3f) };
        for (int i = 0; i < spots.Length; i++)
        {
            spots[i] = NewObject("pos" + (i + 1), t);
            spots[i].transform.localPosition = spotPos[i];
            spots[i].AddComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
            spots[i].AddComponent<PourLogic>();
        }
        step10.pos1 = spots[0];
        step10.pos2 = spots[1];
        step10.pos3 = spots[2];
        step10.pos4 = spots[3];
        step10.pos5 = spots[4];
        step10.spoon = CornTool(t, "Spoon", 3.5f, -1, 0.6f, 2, new Vector2(0, 0.8f));
        step10.spoonFood = NewSprite("spoonFood", t, 0, 0, "2corn_flakes_cut/cornflake3.png").gameObject;
    }

    static GameObject CornItem(Transform step, string name, float x, float y, float w, float h, Vector2? trigger)
    {
        GameObject go = NewSprite(name, step, x, y, "2corn_flakes_cut/" + name + ".png").gameObject;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        if (trigger.HasValue)
        {
            NewObject("trigger", go.transform).transform.localPosition = trigger.Value;
        }
        return go;
    }

    static GameObject CornTool(Transform step, string name, float x, float y, float w, float h, Vector2? trigger)
    {
        GameObject go = CornItem(step, name, x, y, w, h, trigger);
        go.AddComponent<MySpriteDrag>();
        return go;
    }

    static GameObject CornPour(GameObject go, GameObject target, Vector3 offset)
    {
        PourTool pour = go.AddComponent<PourTool>();
        pour.target = target;
        pour.targetOffset = offset;
        return go;
    }

    static void CornFood(Container container, params string[] foods)
    {
        container.m_foodTextureArr = new List<string>(foods);
        container.m_foodTexturePos = new List<Vector2>(new Vector2[foods.Length]);
    }

    static GameObject CornPot(Transform step, string name, float x, float y, bool pour)
    {
        GameObject go = CornBowl(step, name, x, y);
        if (pour)
        {
            go.AddComponent<PourLogic>();
        }
        return go;
    }

    static GameObject CornBowl(Transform step, string name, float x, float y)
    {
        GameObject go = NewSprite(name, step, x, y, "2corn_flakes_cut/" + name + ".png").gameObject;
        go.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
        CornFood(go.AddComponent<Container>());
        return go;
    }

    static GameObject CornSlider(Transform canvas, string name, int stars)
    {
        Image bar = NewImage(name, canvas, 0, 300, 400, 40);
        bar.raycastTarget = false;
        bar.gameObject.AddComponent<Slider>();
        for (int i = 1; i <= stars; i++)
        {
            NewImage("Star" + i, bar.transform, -200 + i * 400 / (stars + 1), 0, 40, 40).raycastTarget = false;
        }
        bar.gameObject.SetActive(false);
        return bar.gameObject;
    }

    static GameObject CornBar(Transform canvas, string name, System.Action<GameObject> select)
    {
        GameObject bar = NewObject(name, canvas);
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(160, 600);
        bar.transform.localPosition = new Vector3(420, 0, 0);
        bar.AddComponent<ScrollRectExtends>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject item = NewImage(i.ToString(), bar.transform, 0, 300 - i * 150, 140, 140).gameObject;
            item.AddComponent<Button>().onClick.AddListener(() => select(item));
            NewImage("right", item.transform, 40, -40, 40, 40).gameObject.SetActive(false);
        }
        bar.SetActive(false);
        return bar;
    }
}
