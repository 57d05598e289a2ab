/*
 * Builds the fried-egg-and-bacon module. BuildFriedEggs creates the controller and the ingredient
 * step, then calls nine step builders in numeric order. Each builder gets its step object from
 * NewFriedEggStep, which names the object after the step class, and Steps 3–9 share the module's
 * CanvasScaler. Shared helpers build the inactive tools, the pan with its two molds, the fire and
 * gas pair, the bacon, the clip and the plated sprites. Step9 links several DynamicAssets to the
 * step's InitCount.
 */
using Module3_FriedEggsScene;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const string FriedEggArt = "3FriedEggsBacon_cut/";
    /// <summary>
    /// The melted-butter texture is passed as the container food to every pan built by FriedEggPan,
    /// in Steps 3, 4 and 5. The Step2 pan does not get it.
    /// </summary>
    const string FriedEggButter = FriedEggArt + "make1/pan_butter0.png";

    static void BuildFriedEggs()
    {
        // The five MenuLayer values come in the same order as the five ingredient names passed to
        // NewStep0.
        FriedEggController module = NewModule<FriedEggController>(3, -1, MenuLayer.butter50g, MenuLayer.eggx2,
            MenuLayer.salt5g, MenuLayer.blackpepper5g, MenuLayer.bacon20g);
        module.bglight = NewSprite("bglight", module.transform, 0, 2, FriedEggArt + "bglight").gameObject;
        NewStep0(module, "butter", "egg", "salt", "pepper", "bacon");
        CanvasScaler canvas = module.referenceCanvas.GetComponent<CanvasScaler>();
        BuildFriedEggStep1(module);
        BuildFriedEggStep2(module);
        BuildFriedEggStep3(module, canvas);
        BuildFriedEggStep4(module, canvas);
        BuildFriedEggStep5(module, canvas);
        BuildFriedEggStep6(module, canvas);
        BuildFriedEggStep7(module, canvas);
        BuildFriedEggStep8(module, canvas);
        BuildFriedEggStep9(module, canvas);
    }

    /// <summary>
    /// The step object is named typeof(T).Name, so Step4 creates "Step4". The transform is returned
    /// through t so that callers can parent to it.
    /// </summary>
    static T NewFriedEggStep<T>(FriedEggController module, out Transform t) where T : StepBase
    {
        t = NewStep(module, typeof(T).Name);
        return t.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Every tool is 1.2 x 1.2, gets a DynamicAsset without a url and an optional shadow 0.5 below,
    /// and is deactivated before it is returned. The nullable trigger is passed straight to
    /// NewTool.
    /// </summary>
    static GameObject FriedEggTool(string name, Transform parent, float x, float y, string sprite, bool shadow, Vector2? trigger = null)
    {
        GameObject go = NewTool(name, parent, x, y, FriedEggArt + sprite, 1.2f, 1.2f, trigger);
        go.AddComponent<DynamicAsset>();
        if (shadow)
        {
            NewSprite("shadow", go.transform, 0, -0.5f, FriedEggArt + "shadow");
        }
        go.SetActive(false);
        return go;
    }

    static GameObject FriedEggContainer(string name, Transform parent, float x, float y, string sprite, float w, params string[] food)
    {
        // The height is always 0.6 of the width: a mold of width 1.6 is 0.96 tall, and the pan of
        // 3.2 is 1.92 tall.
        return AddContainer(NewItem(name, parent, x, y, FriedEggArt + sprite, w, w * 0.6f), food);
    }

    /// <summary>
    /// The molds sit at x ±1, y -0.7, inside the pan at (0, -1). Step3 passes moldsActive false;
    /// Steps 4 and 5 pass true. pour is true for Steps 3 and 4 and false for Step5.
    /// </summary>
    static GameObject FriedEggPan(Transform parent, bool moldsActive, bool pour, out GameObject mold1, out GameObject mold2)
    {
        mold1 = FriedEggContainer("mold1", parent, -1, -0.7f, "make1/mold", 1.6f);
        mold2 = FriedEggContainer("mold2", parent, 1, -0.7f, "make1/mold", 1.6f);
        mold1.SetActive(moldsActive);
        mold2.SetActive(moldsActive);
        GameObject pot = FriedEggContainer("Pot", parent, 0, -1, "make1/pan", 3.2f, FriedEggButter);
        if (pour)
        {
            pot.AddComponent<PourLogic>();
        }
        return pot;
    }

    static GameObject FriedEggFire(Transform parent, out GameObject gas)
    {
        // The gas starts fully transparent but active, while the fire starts inactive. Both sit at
        // y -2.3.
        SpriteRenderer sr = NewSprite("gas", parent, 0, -2.3f, FriedEggArt + "make1/gas");
        sr.color = new Color(1, 1, 1, 0);
        gas = sr.gameObject;
        GameObject fire = NewSprite("fire", parent, 0, -2.3f, FriedEggArt + "make1/fire").gameObject;
        fire.SetActive(false);
        return fire;
    }

    static void BuildFriedEggStep1(FriedEggController module)
    {
        Transform t;
        Step1 step = NewFriedEggStep<Step1>(module, out t);
        step.spotLight = NewSprite("spotLight", t, 0, 1, FriedEggArt + "choose/light").gameObject;
        step.spotLight.SetActive(false);
        step.mold = NewSprite("mold", t, 0, 0.8f, FriedEggArt + "choose/0").gameObject;
        step.mold.AddComponent<DynamicAsset>();

        // The mold bar sits on the canvas at (0, -160) with size 1024 x 140, and its lock key is
        // "friedegg_mold".
        step.moldScroll = NewBar(module.referenceCanvas.transform, "moldScroll", new Vector2(0, -160), new Vector2(1024, 140), 9, 110, step.SelectMold);
        AddLocks(step.moldScroll, "friedegg_mold", 5, RewardManager.LockType.Insert, UnlockManager.UnLockType.UnLockAds);
    }

    static void BuildFriedEggStep2(FriedEggController module)
    {
        Transform t;
        Step2 step = NewFriedEggStep<Step2>(module, out t);
        // The Step2 pan is built directly rather than through FriedEggPan, so it has no molds and
        // no butter food.
        step.pot = FriedEggContainer("Pot", t, 0, -1, "make1/pan", 3.2f);
        step.pot.AddComponent<PourLogic>();
        step.plate = NewSprite("plate", t, -3.5f, -1.8f, FriedEggArt + "make1/plate").gameObject;
        step.plate.SetActive(false);
        step.butter = FriedEggTool("Butter", t, -3.5f, -1.5f, "make1/butter", true);
        // The butter tool's animation cycles through three frames, butter1 to butter3.
        step.butter.AddComponent<AnimationHelp>().m_animationPath = new[]
        {
            FriedEggArt + "make1/butter1.png", FriedEggArt + "make1/butter2.png", FriedEggArt + "make1/butter3.png"
        };
    }

    static void BuildFriedEggStep3(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step3 step = NewFriedEggStep<Step3>(module, out t);
        step.referenceCanvas = canvas;
        step.pot = FriedEggPan(t, false, true, out step.mold1, out step.mold2);
        step.egg1 = FriedEggTool("Egg1", t, -3.8f, -2.2f, "make1/egg", true);
        step.egg2 = FriedEggTool("Egg2", t, 3.8f, -2.2f, "make1/egg", true);
        foreach (GameObject egg in new[] { step.egg1, step.egg2 })
        {
            // The eggs get AnimationHelp with no frame paths set here.
            egg.AddComponent<AnimationHelp>();
        }
        OnTap(step.egg1, step.CrackEgg1);
        OnTap(step.egg2, step.CrackEgg2);
    }

    static void BuildFriedEggStep4(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step4 step = NewFriedEggStep<Step4>(module, out t);
        step.referenceCanvas = canvas;
        step.pot = FriedEggPan(t, true, true, out step.mold1, out step.mold2);
        // Salt and pepper start at mirrored x (±3.8), share the trigger offset (0, 0.6) and share
        // the pour offset (1, 1.8) toward the pan.
        step.salt = AddPour(FriedEggTool("Salt", t, -3.8f, -1.5f, "make1/salt", true, new Vector2(0, 0.6f)), step.pot, new Vector3(1, 1.8f, 0));
        step.pepper = AddPour(FriedEggTool("Pepper", t, 3.8f, -1.5f, "make1/pepper", true, new Vector2(0, 0.6f)), step.pot, new Vector3(1, 1.8f, 0));
    }

    static void BuildFriedEggStep5(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step5 step = NewFriedEggStep<Step5>(module, out t);
        step.referenceCanvas = canvas;
        step.pot = FriedEggPan(t, true, false, out step.mold1, out step.mold2);
        step.progressSlider = NewProgress(t, "Progress", "Star1", "Star2", "Star3");
        step.fire = FriedEggFire(t, out step.gas);
    }

    static void BuildFriedEggStep6(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step6 step = NewFriedEggStep<Step6>(module, out t);
        step.referenceCanvas = canvas;
        // From Step6 on, the pan is a plain sprite with no container or PourLogic.
        step.pot = NewSprite("Pot", t, 0, -1, FriedEggArt + "make1/pan").gameObject;
        step.plate = NewSprite("plate", t, -3.2f, 1.2f, FriedEggArt + "make2/plate").gameObject;
        step.plate.SetActive(false);
        // The fried eggs sit at (±1, -0.7), the same points as the molds in the earlier steps.
        step.friedegg1 = NewItem("friedegg1", t, -1, -0.7f, FriedEggArt + "make2/0", 1.2f, 1.2f);
        step.friedegg2 = NewItem("friedegg2", t, 1, -0.7f, FriedEggArt + "make2/0", 1.2f, 1.2f);
        foreach (GameObject egg in new[] { step.friedegg1, step.friedegg2 })
        {
            egg.AddComponent<PutLogic>();
            egg.AddComponent<DynamicAsset>();
        }
        step.shovel = FriedEggTool("Shovel", t, 3.8f, -1, "make2/shovel", false);
    }

    static GameObject FriedEggClip(Transform parent)
    {
        // The clip comes from FriedEggTool, so it starts inactive. Its "clipup" child overlays it
        // with the open-clip art.
        GameObject clip = FriedEggTool("Clip", parent, 3.6f, 0.5f, "make3/clip1_down", false);
        NewSprite("clipup", clip.transform, 0, 0, FriedEggArt + "make3/clip1_on").gameObject.AddComponent<DynamicAsset>();
        return clip;
    }

    static GameObject FriedEggBacon(Transform parent, string name, float x, float y)
    {
        GameObject bacon = NewItem(name, parent, x, y, FriedEggArt + "make3/bacon0", 1.6f, 0.5f);
        bacon.AddComponent<PutLogic>();
        bacon.AddComponent<DynamicAsset>();
        bacon.SetActive(false);
        return bacon;
    }

    static void BuildFriedEggStep7(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step7 step = NewFriedEggStep<Step7>(module, out t);
        step.referenceCanvas = canvas;
        step.pot = NewSprite("Pot", t, 0, -1, FriedEggArt + "make3/pan").gameObject;
        step.fire = FriedEggFire(t, out step.gas);
        step.plate = NewSprite("plate", t, -3.2f, 1, FriedEggArt + "make3/plate").gameObject;
        step.plate.SetActive(false);
        // The two bacon strips sit at y 1.3 and 0.7, either side of the plate at (-3.2, 1), and
        // start inactive.
        step.bacon1 = FriedEggBacon(t, "bacon1", -3.2f, 1.3f);
        step.bacon2 = FriedEggBacon(t, "bacon2", -3.2f, 0.7f);
        foreach (GameObject bacon in new[] { step.bacon1, step.bacon2 })
        {
            // Each bacon strip gets its own oil child with a DynamicAsset.
            NewSprite("oil", bacon.transform, 0, 0, FriedEggArt + "make3/oil").gameObject.AddComponent<DynamicAsset>();
        }
        step.clip = FriedEggClip(t);
        // The lookup relies on the child name set in FriedEggClip. If that name changes, Find
        // returns null and reading .gameObject throws.
        step.clipup = step.clip.transform.Find("clipup").gameObject;
        step.progressSlider = NewProgress(t, "Progress", "Star1", "Star2", "Star3");
    }

    static void BuildFriedEggStep8(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step8 step = NewFriedEggStep<Step8>(module, out t);
        step.referenceCanvas = canvas;
        step.bigPlate = NewSprite("bigPlate", t, 0, -0.6f, FriedEggArt + "make4/plate").gameObject;
        step.friedegg1 = NewSprite("friedegg1", t, 0, 0, FriedEggArt + "make2/0").gameObject;
        step.friedegg2 = NewSprite("friedegg2", t, 0, 0, FriedEggArt + "make2/0").gameObject;
        step.friedegg1.AddComponent<DynamicAsset>();
        step.friedegg2.AddComponent<DynamicAsset>();
        step.plate = NewSprite("plate", t, -3.5f, 1, FriedEggArt + "make3/plate").gameObject;
        step.plate.SetActive(false);
        step.bacon1 = FriedEggBacon(t, "bacon1", -3.5f, 1.3f);
        step.bacon2 = FriedEggBacon(t, "bacon2", -3.5f, 0.7f);
        step.clip = FriedEggClip(t);
        step.clipup = step.clip.transform.Find("clipup").gameObject;
    }

    /// <summary>
    /// Every plated sprite starts with the "make2/0" art, and url may be null. A null step skips
    /// the InitCount registration.
    /// </summary>
    static GameObject FriedEggPlated(Transform parent, string name, string url, Step9 step)
    {
        GameObject go = NewSprite(name, parent, 0, 0, FriedEggArt + "make2/0").gameObject;
        DynamicAsset asset = go.AddComponent<DynamicAsset>();
        asset.url = url;
        if (step != null)
        {
            asset.onInited.AddListener(step.InitCount);
        }
        return go;
    }

    static void BuildFriedEggStep9(FriedEggController module, CanvasScaler canvas)
    {
        Transform t;
        Step9 step = NewFriedEggStep<Step9>(module, out t);
        step.referenceCanvas = canvas;
        // InitCount is registered for bigPlate, friedegg1, bacon1 and bacon2. friedegg2 passes a
        // null step and is not registered.
        step.bigPlate = FriedEggPlated(t, "bigPlate", FriedEggArt + "make4/plate.png", step);
        step.bigPlate.transform.localPosition = new Vector3(0, -0.6f, 0);
        step.friedegg1 = FriedEggPlated(t, "friedegg1", null, step);
        step.friedegg2 = FriedEggPlated(t, "friedegg2", null, null);
        step.bacon1 = FriedEggPlated(t, "bacon1", FriedEggArt + "make3/bacon5_1.png", step);
        step.bacon2 = FriedEggPlated(t, "bacon2", FriedEggArt + "make3/bacon5_2.png", step);
        // Both final foods sit at (0, -0.6), scaled 4 x 2, with the "eat/food" sprite;
        // Resources.Load gives a null sprite if that path is absent. They start inactive.
        foreach (string name in new[] { "finalFood1", "finalFood2" })
        {
            GameObject food = NewObject(name, t);
            food.transform.localPosition = new Vector3(0, -0.6f, 0);
            food.transform.localScale = new Vector3(4, 2, 1);
            food.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(FriedEggArt + "eat/food");
            food.AddComponent<RenderTexturePainter>();
            food.AddComponent<PaintCompleteChecker>();
            food.AddComponent<ScreenCapture>().referenceCanvas = canvas;
            food.SetActive(false);
        }
        // The final foods are fetched back by the names given in the loop, so those names and
        // these lookups must stay in step.
        step.finalFood1 = t.Find("finalFood1").gameObject;
        step.finalFood2 = t.Find("finalFood2").gameObject;
        // Two 2 x 0.7 areas cover x ±1, a 4 x 0.7 area spans the middle at y -0.2, and a
        // wider-rowed 4 x 0.8 area sits lower at y -0.95.
        step.eatArea1 = FriedEggEatArea(t, "eatArea1", -1, -0.2f, 2, 0.7f);
        step.eatArea2 = FriedEggEatArea(t, "eatArea2", 1, -0.2f, 2, 0.7f);
        step.eatArea3 = FriedEggEatArea(t, "eatArea3", 0, -0.2f, 4, 0.7f);
        step.eatArea4 = FriedEggEatArea(t, "eatArea4", 0, -0.95f, 4, 0.8f);
    }

    /// <summary>
    /// Makes an empty object with only a box collider of w x h, placed at (x, y) under the parent.
    /// </summary>
    static GameObject FriedEggEatArea(Transform parent, string name, float x, float y, float w, float h)
    {
        GameObject go = NewObject(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }
}
