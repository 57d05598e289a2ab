/*
 * Builds game scenes in code. Register maps each scene name to a builder method that UnityPlayer
 * calls when that scene starts. The helpers here create plain objects, cameras, canvases, UI
 * images, game UI button sets and sprites for those builders. Every helper creates its object
 * through NewObject, so a child keeps the local position, size and scale it is given. The launch
 * and transition builders are defined here.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registration only stores name-to-builder pairs. It must run before UnityPlayer.StartScene,
    /// as Program does, or the scene names have nothing to build.
    /// </summary>
    public static void Register()
    {
        UnityPlayer.RegisterScene("LaunchScene", BuildLaunch);
        UnityPlayer.RegisterScene("TransitionScene", BuildTransition);
        UnityPlayer.RegisterScene(MySceneManager.HomeScene, BuildHome);
        UnityPlayer.RegisterScene(MySceneManager.ChooseScene, BuildChoose);
        UnityPlayer.RegisterScene(MySceneManager.OmeletteScene, BuildOmelette);
        UnityPlayer.RegisterScene(MySceneManager.CornmealScene, BuildCornmeal);
        UnityPlayer.RegisterScene(MySceneManager.FriedEggsScene, BuildFriedEggs);
        UnityPlayer.RegisterScene(MySceneManager.WafflesScene, BuildWaffles);
        UnityPlayer.RegisterScene(MySceneManager.CroissantScene, BuildCroissant);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root.
    /// </summary>
    public static GameObject NewObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the object's local transform values instead of its world ones.
            // Layout values set afterwards are therefore relative to the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static Camera NewCamera()
    {
        GameObject go = NewObject("Main Camera", null);
        // With this tag, Camera.main finds this camera.
        go.tag = "MainCamera";
        // Z of -10 puts the camera in front of sprites at z 0, because the camera looks along +z.
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    public static Transform NewCanvas()
    {
        GameObject go = NewObject("Canvas", null);
        // The canvas is 1024 by 768 units. After the 0.01 scale below, it spans 10.24 by 7.68
        // world units.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
        go.transform.localScale = Vector3.one * 0.01f;
        go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        go.AddComponent<CanvasScaler>();
        return go.transform;
    }

    /// <summary>
    /// Position and size are in the parent's RectTransform units, measured from the anchor.
    /// </summary>
    public static Image NewImage(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = NewObject(name, parent);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(width, height);
        return go.AddComponent<Image>();
    }

    /// <summary>
    /// Creates a GameUI panel the size of the canvas with one 120 by 120 image per name. Only the
    /// Next button starts active. Every other button starts hidden and gets a UIEffect with
    /// autoShow off.
    /// </summary>
    public static GameUIManager NewGameUI(Transform canvas, params string[] buttons)
    {
        GameObject ui = NewObject("GameUI", canvas);
        ui.AddComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
        foreach (string name in buttons)
        {
            Vector2 pos = ButtonPosition(name);
            Image button = NewImage(name, ui.transform, pos.x, pos.y, 120, 120);
            button.gameObject.SetActive(name == GameUIManager.NextStr);
            if (name != GameUIManager.NextStr)
            {
                button.gameObject.AddComponent<UIEffect>().autoShow = false;
            }
        }
        return ui.AddComponent<GameUIManager>();
    }

    /// <summary>
    /// Positions are in canvas units from the GameUI centre; the panel's half extents are 512 by
    /// 384. For example, HomeStr maps to (-440, 320), near the top-left corner. Any name not listed
    /// falls back to (0, 300).
    /// </summary>
    static Vector2 ButtonPosition(string name)
    {
        switch (name)
        {
            case GameUIManager.HomeStartStr: return new Vector2(0, -200);
            case GameUIManager.HomeShopStr: return new Vector2(-400, 300);
            case GameUIManager.HomeRateStr: return new Vector2(400, 300);
            case GameUIManager.HomePolicyStr: return new Vector2(-400, -300);
            case GameUIManager.MoreGameStr: return new Vector2(400, -300);
            case GameUIManager.HomeStr: return new Vector2(-440, 320);
            case GameUIManager.MenuStr: return new Vector2(440, 320);
            case GameUIManager.NextStr: return new Vector2(430, -300);
            case GameUIManager.ResetStr: return new Vector2(-430, -300);
            case GameUIManager.EatAgainStr: return new Vector2(-430, -160);
            case GameUIManager.EatStr: return new Vector2(0, -300);
            case GameUIManager.StartStr: return new Vector2(0, -130);
            default: return new Vector2(0, 300);
        }
    }

    /// <summary>
    /// X and y are local to the parent, and z is fixed at 0. The sprite comes from Resources at the
    /// given path, and the renderer is returned even when nothing loads.
    /// </summary>
    public static SpriteRenderer NewSprite(string name, Transform parent, float x, float y, string sprite)
    {
        GameObject go = NewObject(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Resources.Load<Sprite>(sprite);
        return sr;
    }

    /// <summary>
    /// The launch scene has only a camera and a LaunchScene object whose bg field holds the launch
    /// music clip.
    /// </summary>
    static void BuildLaunch()
    {
        NewCamera();
        LaunchScene launch = NewObject("LaunchScene", null).AddComponent<LaunchScene>();
        launch.bg = Resources.Load<AudioClip>("BG Music/Launch");
    }

    static void BuildTransition()
    {
        TransitionSceneManager manager = NewObject("TransitionScene", null).AddComponent<TransitionSceneManager>();
        manager.m_bgSprite = NewObject("bg", manager.transform);
        // The background renderer starts fully transparent black, with alpha 0, and has no sprite
        // assigned here.
        manager.m_bgSprite.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }
}
