using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static readonly string[] ModuleButtons =
    {
        GameUIManager.HomeStr, GameUIManager.MenuStr, GameUIManager.NextStr, GameUIManager.ResetStr,
        GameUIManager.EatStr, GameUIManager.EatAgainStr, GameUIManager.StartStr
    };

    public static T NewModule<T>(int foodID, int lockIndex, params string[] ingredients) where T : ModuleBase
    {
        NewCamera();
        Transform canvas = NewCanvas();
        NewGameUI(canvas, ModuleButtons).transform.Find(GameUIManager.NextStr).gameObject.SetActive(false);
        NewObject("GameLayer", null);

        Image screenLock = NewImage("ScreenLock", canvas, 0, 0, 1024, 768);
        RewardManager locks = canvas.gameObject.AddComponent<RewardManager>();
        locks.m_utils = new List<GameObject>();
        for (int i = 0; i < Dishes.Length; i++)
        {
            locks.m_utils.Add(screenLock.gameObject);
        }
        locks.m_lockKey = "dish";
        locks.m_lockSufKey = "_";
        locks.m_beginIndex = lockIndex < 0 ? Dishes.Length : lockIndex;
        locks.m_endIndex = lockIndex < 0 ? 0 : lockIndex;
        locks.m_lockType = RewardManager.LockType.Order;
        locks.m_unlockType = UnlockManager.UnLockType.UnLockFree;
        locks.m_lockContent = UnlockManager.UnlockContent.UnlockFood;
        locks.foodID = foodID;
        locks.picID = 2;

        T module = NewObject("Module", null).AddComponent<T>();
        module.referenceCanvas = canvas.gameObject;
        module.ScreenLock = screenLock.gameObject;
        module.menuLayer = NewMenuLayer(canvas, ingredients);
        module.bgMusic = Resources.Load<AudioClip>("BG Music/" + typeof(T).Name);
        NewObject("Steps", module.transform);
        return module;
    }

    static MenuLayer NewMenuLayer(Transform canvas, string[] ingredients)
    {
        Image bg = NewImage("MenuLayer", canvas, 0, 0, 700, 600);
        MenuLayer menu = bg.gameObject.AddComponent<MenuLayer>();
        bg.gameObject.AddComponent<UIEffect>().disappearType = UIEffect.DisappearType.Deactivate;
        menu.bg = bg;
        menu.root = bg;
        menu.btnClose = NewImage("btnClose", bg.transform, 300, 250, 80, 80);
        menu.ingredientsGroup = NewObject("ingredientsGroup", bg.transform);
        menu.ingredientsGroup.AddComponent<RectTransform>();
        for (int i = 0; i < ingredients.Length; i++)
        {
            Image item = NewImage(ingredients[i], menu.ingredientsGroup.transform, 0, 200 - i * 60, 500, 50);
            NewImage("right", item.transform, 220, 0, 40, 40).gameObject.SetActive(false);
        }
        bg.gameObject.SetActive(false);
        return menu;
    }

    public static Transform NewStep(ModuleBase module, string name)
    {
        GameObject step = NewObject(name, module.transform.Find("Steps"));
        step.SetActive(false);
        return step.transform;
    }

    public static Step0 NewStep0(ModuleBase module, params string[] ingredientSprites)
    {
        Transform t = NewStep(module, "Step0");
        Step0 step = t.gameObject.AddComponent<Step0>();
        step.canvas = module.referenceCanvas.GetComponent<CanvasScaler>();
        step.bg = NewSprite("bg", t, 0, 0, "step0/bg").gameObject;
        step.itemlight = NewSprite("itemlight", t, 0, 0, "step0/itemlight").gameObject;
        step.bling = NewSprite("bling", t, 0, 0, "step0/bling").gameObject;
        step.centerItem = NewSprite("centerItem", t, 0, 0, "step0/plate").gameObject;
        step.ingredientsList = new List<GameObject>();
        foreach (string sprite in ingredientSprites)
        {
            GameObject item = NewSprite(sprite, t, 0, 0, "step0/" + sprite).gameObject;
            item.AddComponent<EnterRotation>();
            step.ingredientsList.Add(item);
        }
        return step;
    }
}
