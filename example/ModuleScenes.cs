/*
 * Factory helpers that assemble a cooking module scene and its parts. NewModule builds the camera,
 * canvas, game UI, a full-screen lock image with its RewardManager, the ingredient menu and an
 * empty Steps object. NewStep and NewStep0 then hang hidden step objects under Steps, so NewModule
 * must run first. The other helpers build on each other: NewItem adds a collider and an optional
 * trigger child to a sprite, NewTool adds dragging to that, and AddPour, AddContainer and OnTap
 * attach behaviours to objects already made. NewBar, NewProgress and NewTabs return UI groups that
 * start inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Every module's game UI is created with these buttons, and NewModule hides the Next button
    /// right away.
    /// </summary>
    public static readonly string[] ModuleButtons =
    {
        GameUIManager.HomeStr, GameUIManager.MenuStr, GameUIManager.NextStr, GameUIManager.ResetStr,
        GameUIManager.EatStr, GameUIManager.EatAgainStr, GameUIManager.StartStr
    };

    public static T NewModule<T>(int foodID, int lockIndex, params string[] ingredients) where T : ModuleBase
    {
        NewCamera();
        Transform canvas = NewCanvas();
        NewGameUI(canvas, ModuleButtons).GetButton(GameUIManager.NextStr).SetActive(false);
        NewObject("GameLayer", null);

        Image screenLock = NewImage("ScreenLock", canvas, 0, 0, 1024, 768);
        RewardManager locks = canvas.gameObject.AddComponent<RewardManager>();
        locks.m_utils = new List<GameObject>();
        // The same ScreenLock image is added once per dish. m_utils therefore has Dishes.Length
        // entries, all pointing at one object.
        for (int i = 0; i < Dishes.Length; i++)
        {
            locks.m_utils.Add(screenLock.gameObject);
        }
        locks.m_lockKey = "dish";
        locks.m_lockSufKey = "_";
        // A negative lockIndex sets begin to Dishes.Length and end to 0, so -1 gives 5 and 0. Any
        // other value sets both begin and end to lockIndex.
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
        // The music clip is looked up by the module type's name; for OmeletteController the path
        // is BG Music/OmeletteController.
        module.bgMusic = Resources.Load<AudioClip>("BG Music/" + typeof(T).Name);
        // NewStep finds this child by the name Steps, so it must exist before any step is created.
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
        // Rows step down by 60 from 200, so six ingredients sit at 200, 140, 80, 20, -40 and -100.
        // Each row gets a hidden right mark beside it.
        for (int i = 0; i < ingredients.Length; i++)
        {
            Image item = NewImage(ingredients[i], menu.ingredientsGroup.transform, 0, 200 - i * 60, 500, 50);
            NewImage("right", item.transform, 220, 0, 40, 40).gameObject.SetActive(false);
        }
        // The menu starts hidden, and its UIEffect is set to deactivate it when it disappears.
        bg.gameObject.SetActive(false);
        return menu;
    }

    public static Transform NewStep(ModuleBase module, string name)
    {
        // Transform.Find searches only direct children, so Steps must sit directly under the
        // module object, as NewModule places it.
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
        // Each ingredient sprite loads from step0/ followed by its own name. ingredientsList keeps
        // the order of the arguments.
        foreach (string sprite in ingredientSprites)
        {
            GameObject item = NewSprite(sprite, t, 0, 0, "step0/" + sprite).gameObject;
            item.AddComponent<EnterRotation>();
            step.ingredientsList.Add(item);
        }
        return step;
    }

    public static GameObject NewItem(string name, Transform parent, float x, float y, string sprite, float width, float height, Vector2? trigger = null)
    {
        GameObject go = NewSprite(name, parent, x, y, sprite).gameObject;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        // The trigger child is created only when an offset is given, and it is placed at that
        // offset relative to the item.
        if (trigger.HasValue)
        {
            NewObject("trigger", go.transform).transform.localPosition = trigger.Value;
        }
        return go;
    }

    public static GameObject NewTool(string name, Transform parent, float x, float y, string sprite, float width, float height, Vector2? trigger = null)
    {
        GameObject go = NewItem(name, parent, x, y, sprite, width, height, trigger);
        go.AddComponent<MySpriteDrag>();
        return go;
    }

    public static GameObject AddPour(GameObject tool, GameObject target, Vector3 offset)
    {
        PourTool pour = tool.AddComponent<PourTool>();
        pour.target = target;
        pour.targetOffset = offset;
        return tool;
    }

    public static SpriteTouch OnTap(GameObject go, UnityAction tap)
    {
        SpriteTouch touch = go.AddComponent<SpriteTouch>();
        touch.onClick.AddListener(tap);
        return touch;
    }

    public static GameObject AddContainer(GameObject go, params string[] foods)
    {
        Container container = go.AddComponent<Container>();
        container.m_foodTextureArr = new List<string>(foods);
        // One zero vector is added per food, so the food list and the position list always have
        // the same length.
        container.m_foodTexturePos = new List<Vector2>(new Vector2[foods.Length]);
        return go;
    }

    public static GameObject NewProgress(Transform parent, string name, params string[] marks)
    {
        // Offsets are scaled by 100 under a RectTransform parent and by 1 otherwise, so one layout
        // serves both canvas units and world units.
        float unit = parent is RectTransform ? 100 : 1;
        Image bar = NewImage(name, parent, 0, 3 * unit, 4 * unit, 0.4f * unit);
        bar.raycastTarget = false;
        bar.gameObject.AddComponent<Slider>();
        for (int i = 0; i < marks.Length; i++)
        {
            // Marks are spread evenly across the bar's 4-unit width without touching its ends.
            // With three marks and unit 1, they land at -1, 0 and 1.
            float x = (4f * (i + 1) / (marks.Length + 1) - 2) * unit;
            NewImage(marks[i], bar.transform, x, 0, 0.4f * unit, 0.4f * unit).raycastTarget = false;
        }
        bar.gameObject.SetActive(false);
        return bar.gameObject;
    }

    public static GameObject NewBar(Transform canvas, string name, Vector2 position, Vector2 size, int count, float spacing, UnityAction<GameObject> select)
    {
        // A bar wider than tall scrolls horizontally, with its items inside a Content child.
        // Otherwise the items are direct children of a plain RectTransform object and are laid out
        // vertically.
        bool across = size.x > size.y;
        GameObject bar;
        Transform items;
        if (across)
        {
            bar = NewImage(name, canvas, position.x, position.y, size.x, size.y).gameObject;
            ScrollRectExtends scroll = bar.AddComponent<ScrollRectExtends>();
            scroll.vertical = false;
            scroll.content = NewObject("Content", bar.transform).AddComponent<RectTransform>();
            items = scroll.content;
        }
        else
        {
            bar = NewObject(name, canvas);
            RectTransform rt = bar.AddComponent<RectTransform>();
            rt.anchoredPosition = position;
            rt.sizeDelta = size;
            bar.AddComponent<ScrollRectExtends>();
            items = bar.transform;
        }
        for (int i = 1; i <= count; i++)
        {
            // Offsets centre the items on the bar: count 6 with spacing 90 gives -225 to 225 in
            // steps of 90. The vertical layout flips the sign, so item 1 ends up at the top.
            float offset = (i - (count + 1) / 2f) * spacing;
            // Items are named by their 1-based number and sized spacing minus 10, which leaves a
            // 10-unit gap between them.
            GameObject item = NewImage(i.ToString(), items, across ? offset : 0, across ? 0 : -offset, spacing - 10, spacing - 10).gameObject;
            // item is a fresh local on each pass, so each button passes its own item to select.
            item.AddComponent<Button>().onClick.AddListener(() => select(item));
            NewImage("right", item.transform, 40, -40, 40, 40).gameObject.SetActive(false);
        }
        bar.SetActive(false);
        return bar;
    }

    public static void AddLocks(GameObject bar, string key, int begin, RewardManager.LockType type, UnlockManager.UnLockType unlock)
    {
        ScrollRect scroll = bar.GetComponent<ScrollRect>();
        // Expects a ScrollRect on bar. When its content is null, the bar's direct children become
        // the locked items, in sibling order.
        Transform items = scroll.content != null ? scroll.content : bar.transform;
        GameObject[] list = new GameObject[items.childCount];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = items.GetChild(i).gameObject;
        }
        AddLocks(bar, key, begin, type, unlock, list);
    }

    public static void AddLocks(GameObject holder, string key, int begin, RewardManager.LockType type, UnlockManager.UnLockType unlock, params GameObject[] items)
    {
        // Each call adds a new RewardManager. m_endIndex is not set here, unlike in NewModule, and
        // the content type is always decoration.
        RewardManager locks = holder.AddComponent<RewardManager>();
        locks.m_utils = new List<GameObject>(items);
        locks.m_lockKey = key;
        locks.m_lockSufKey = "_";
        locks.m_beginIndex = begin;
        locks.m_lockType = type;
        locks.m_unlockType = unlock;
        locks.m_lockContent = UnlockManager.UnlockContent.UnlockDecoration;
    }

    public static GameObject NewTabs(Transform canvas, Vector2 position, Vector2 spacing, Vector2 size, List<Toggle> toggles, string[] names, params UnityAction<Toggle>[] switches)
    {
        GameObject tabs = NewObject("toggleGroup", canvas);
        tabs.AddComponent<RectTransform>().anchoredPosition = position;
        ToggleGroup group = tabs.AddComponent<ToggleGroup>();
        for (int i = 0; i < names.Length; i++)
        {
            // Tab i sits at i times spacing from the group's origin, so the spacing vector also
            // sets the direction of the row.
            Toggle toggle = NewImage(names[i], tabs.transform, i * spacing.x, i * spacing.y, size.x, size.y).gameObject.AddComponent<Toggle>();
            toggle.group = group;
            // Only the first tab starts switched on.
            toggle.isOn = i == 0;
            toggles.Add(toggle);
            // switches is read at each name's position, so it needs at least as many entries as
            // names. Copying the entry to a local gives each listener its own action. The listener
            // ignores the new value, so it runs both when a tab turns on and when it turns off.
            UnityAction<Toggle> show = switches[i];
            toggle.onValueChanged.AddListener(on => show(toggle));
        }
        tabs.SetActive(false);
        return tabs;
    }
}
