using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        UnityPlayer.RegisterScene("LaunchScene", BuildLaunch);
        UnityPlayer.RegisterScene("TransitionScene", BuildTransition);
    }

    static GameObject NewObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static Camera NewCamera()
    {
        GameObject go = NewObject("Main Camera", null);
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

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
        manager.m_bgSprite.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }
}
